/*
 * Reads a PDF from a stream. It finds the header and the startxref value, then follows the chain
 * of cross-reference tables or xref streams through /XRefStm and /Prev. This fills the xref array,
 * indexed by object number, and the trailers list. A security handler is then built from the
 * trailer's /Encrypt entry. Objects load lazily: RebuildDeployment resolves an indirect reference
 * through its xref entry, parsing from the file or unpacking an object stream, and caches the
 * result in ReferencedObject. The remaining methods use it to replace references in the catalog,
 * page tree, name trees, form, outlines and page resources with the objects themselves. Call order
 * matters: ShowTeltanex or GenerateClient first fills xref and trailers, ShowPlugin then sets the
 * catalog, and EditToolbar sets pageCount before any lookup by page number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
    class PaneTree
    {
        /// <summary>
        /// Every read goes through this wrapper. The parser below reads from the same object, so a
        /// Seek here decides where the next parser call starts.
        /// </summary>
        private PartitionSite fileStream;
        /// <summary>
        /// Built over fileStream, so parser reads depend on the position set by the last Seek.
        /// UncheckAssembly also installs the security handler on it.
        /// </summary>
        private NetworkScope parser;
        /// <summary>
        /// Passed to every RebuildDeployment call. A FileInfo instance stands for "no decryption":
        /// ReadStreams tests for it with an is check and skips its decrypt step when it matches.
        /// </summary>
        private PdfSecurityHandler securityHandler;
        /// <summary>
        /// Filled by EnableProject from the three bytes that follow the header marker.
        /// </summary>
        private string pdfVersion;
        private long startXrefOffset;
        /// <summary>
        /// The first section read sets isXrefStream, and this flag stops later sections in the
        /// /Prev chain from changing it.
        /// </summary>
        private bool xrefTypeDetected;
        private bool isXrefStream;
        /// <summary>
        /// ToggleMethod appends sections in reading order, so index 0 is the newest one, the
        /// section that startxref points at. GenerateClient instead inserts at index 0. /Root,
        /// /Encrypt, /ID and /Info are always taken from trailers[0].
        /// </summary>
        private List<PdfCosDictionary> trailers;
        /// <summary>
        /// Set by ShowPlugin or AddConfig. Every catalog-based method dereferences it, so one of
        /// those two must run first.
        /// </summary>
        private LineDesigner catalog;
        private PdfCosDictionary ocPropertiesDictionary;
        private PdfCosDictionary acroFormDictionary;
        private PdfCosDictionaryContainer infoDictionary;
        /// <summary>
        /// Indexed by object number, with null in slots that have no entry. Each entry's
        /// ReferencedObject caches the parsed object, so a second resolution of the same number
        /// returns the same instance.
        /// </summary>
        private PdfXrefEntry[] xref;
        private List<PdfCosDictionaryContainer> pageDictionaries;
        /// <summary>
        /// Original object numbers of leaf pages in tree order. PublishReference and
        /// ProcessPageTree append to it, and ProcessDirectory searches it.
        /// </summary>
        private List<long> pageObjectNumbers;
        /// <summary>
        /// Upper bound for page lookups in SaveConfig, ChangeComponent and UncheckConnection.
        /// EditToolbar sets it from /Count, and UncheckOptions can override it.
        /// </summary>
        private int pageCount;
        /// <summary>
        /// A 5 × 1024 × 1024 byte scratch buffer shared by header reads, token reads and object
        /// parsing. Nested and recursive calls reuse it, so its contents never survive from one
        /// call to the next.
        /// </summary>
        private byte[] readBuffer = new byte[5242880];

        /// <summary>
        /// Only the wrapper, the parser and the empty lists are created here. xref stays null until
        /// EnsureXrefSize first runs while an xref section is read.
        /// </summary>
        internal PaneTree(System.IO.Stream stream)
        {
            this.fileStream = new PartitionSite(stream);
            this.parser = new NetworkScope(this.fileStream);
            this.trailers = new List<PdfCosDictionary>();
            this.pageDictionaries = new List<PdfCosDictionaryContainer>();
            this.pageObjectNumbers = new List<long>();
        }

        /// <summary>
        /// Needs at least one trailer, so it must run after the xref chain is read. The encryption
        /// dictionary is looked up in trailers[0] and the resulting handler is stored both here and
        /// on the parser.
        /// </summary>
        internal void UncheckAssembly(string password)
        {
            if (this.trailers.Count == 0)
            {
                throw new PdfInvalidDataException("PDF file does not contain any trailer objects.");
            }

            PdfCosDictionary encryptionDictionary = null;
            // A FileInfo handler is installed before /Encrypt is resolved, so the encryption
            // dictionary itself is read without a decrypting handler.
            this.securityHandler = new FileInfo();

            //-----------------------get document encryption dictionary
            PdfCosIndirectReference Encrypt = this.trailers[0]["/Encrypt"] as PdfCosIndirectReference;
            if (Encrypt != null)
            {
                // /Encrypt may be an indirect reference or a direct dictionary. The reference is
                // resolved first, and the direct form is tried only when it is not a reference.
                encryptionDictionary = this.RebuildDeployment(Encrypt, this.securityHandler) as PdfCosDictionary;
            }
            else
            {
                encryptionDictionary = this.trailers[0]["/Encrypt"] as PdfCosDictionary;
            }
            //-----------------------------

            //----------------------resolve references in encryption dictionary
            if (encryptionDictionary != null)
            {
                // Nested indirect values inside the encryption dictionary are replaced with their
                // objects before the dictionary is handed to the standard handler.
                this.ResolveTeltanex(encryptionDictionary, false, true);

                byte[] idDX = null;
                PdfCosArray ID = this.trailers[0]["/ID"] as PdfCosArray;
                if (ID != null)
                {
                    // The first /ID string is used only when the array has at least two elements.
                    // Otherwise idDX stays null.
                    if (ID.Length > 1)
                    {
                        idDX = (ID[0] as PdfCosString).BinaryValue;
                    }
                }

                this.securityHandler = PdfStandardSecurityHandler.RebuildAction(encryptionDictionary, idDX, password);
                // The parser gets the new handler as well, so objects parsed from now on go
                // through it.
                this.parser.RebuildActivity = this.securityHandler;
            }

            //--------------------------------
        }

        /// <summary>
        /// Rebuilds the standard handler and, depending on checkType, runs one of its checks with
        /// the two file identifiers. The method returns true when there is no indirect /Encrypt
        /// entry, when it does not resolve to a container, or when checkType is neither 1 nor 2.
        /// </summary>
        internal bool RebuildAssembly(string password, int checkType)
        {
            bool result = true;
            this.securityHandler = new FileInfo();

            // Only an indirect /Encrypt is considered here. A direct encryption dictionary leaves
            // result at true.
            PdfCosIndirectReference Encrypt = this.trailers[0]["/Encrypt"] as PdfCosIndirectReference;
            if (Encrypt != null)
            {
                if (this.RebuildDeployment(Encrypt, this.securityHandler) is PdfCosDictionaryContainer encryptionDictionary)
                {
                    this.ResolveTeltanex(encryptionDictionary, false, true);

                    byte[] idDX = null;
                    if (this.trailers[0]["/ID"] is PdfCosArray ID)
                    {
                        if (ID.Length > 1)
                        {
                            idDX = (ID[0] as PdfCosString).BinaryValue;
                        }
                    }

                    // IncreaseAssistant returns the handler and hands back the file identifiers,
                    // the key and both passwords through out parameters. Only fileID1 and fileID2
                    // are used below.
                    this.securityHandler = PdfStandardSecurityHandler.IncreaseAssistant(encryptionDictionary, idDX, password, out byte[] fileID1, out byte[] fileID2, out byte[] key, out byte[] userPassword, out byte[] ownerPassword);

                    // Case 1 runs RemoveDomain and case 2 runs PublishActivity on the handler. Any
                    // other value keeps the initial true.
                    switch (checkType)
                    {
                        case 1:
                            result = (this.securityHandler as PdfStandardSecurityHandler).RemoveDomain(fileID1, fileID2);
                            break;
                        case 2:
                            result = (this.securityHandler as PdfStandardSecurityHandler).PublishActivity(fileID1, fileID2);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Needs the xref array and a security handler, so it runs after ShowTeltanex or
        /// GenerateClient. It throws PdfInvalidDataException when the trailer has no indirect /Root
        /// or when the reference does not resolve to a container.
        /// </summary>
        internal void ShowPlugin()
        {
            PdfCosIndirectReference root = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (root == null)
            {
                throw new PdfInvalidDataException("Root entry is missing in file trailer.");
            }

            PdfCosDictionaryContainer rootDictionary = this.RebuildDeployment(root, this.securityHandler) as PdfCosDictionaryContainer;
            if (rootDictionary == null)
            {
                throw new PdfInvalidDataException("Root object is missing in Pdf file.");
            }

            // The catalog wrapper copies the container's object number into both EnableProject and
            // OriginalObjectNumber, and also copies its file offset.
            this.catalog = new LineDesigner(rootDictionary);
            this.catalog.EnableProject = rootDictionary.EnableProject;
            this.catalog.OriginalObjectNumber = rootDictionary.EnableProject;
            this.catalog.FileOffset = rootDictionary.FileOffset;

            // Replacing the cached object makes any later RebuildDeployment of the root number
            // return this.catalog, so the whole object graph shares one catalog instance.
            this.xref[(int)rootDictionary.EnableProject].ReferencedObject = this.catalog;
        }

        /// <summary>
        /// Loads /OCProperties and the ON, OFF and Locked arrays of its /D dictionary. An indirect
        /// /OCProperties is resolved into the field only and the catalog keeps the reference.
        /// Indirect /D, ON, OFF and Locked values are written back in place. Absent entries stay
        /// absent.
        /// </summary>
        internal void CleanServer()
        {
            //---------------------optional content properties
            this.ocPropertiesDictionary = this.catalog[PdfNames.OCProperties] as PdfCosDictionary;
            if (this.ocPropertiesDictionary == null)
            {
                PdfCosIndirectReference ocPropertiesIndirectReference = this.catalog[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (ocPropertiesIndirectReference != null)
                {
                    this.ocPropertiesDictionary = this.RebuildDeployment(ocPropertiesIndirectReference, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (this.ocPropertiesDictionary != null)
            {
                PdfCosDictionary ocProperties = this.ocPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
                if (ocProperties == null)
                {
                    PdfCosIndirectReference dDictionaryIndirectReference = this.ocPropertiesDictionary[PdfNames.D] as PdfCosIndirectReference;
                    if (dDictionaryIndirectReference != null)
                    {
                        ocProperties = this.RebuildDeployment(dDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        if (ocProperties != null)
                        {
                            // Writing the resolved /D back means later readers of
                            // ocPropertiesDictionary find a dictionary rather than a reference.
                            this.ocPropertiesDictionary[PdfNames.D] = ocProperties;
                        }
                    }
                }

                if (ocProperties != null)
                {
                    PdfCosArray on = ocProperties[PdfNames.ON] as PdfCosArray;
                    if (on == null)
                    {
                        PdfCosIndirectReference onIndirectReference = ocProperties[PdfNames.ON] as PdfCosIndirectReference;
                        if (onIndirectReference != null)
                        {
                            on = this.RebuildDeployment(onIndirectReference, this.securityHandler) as PdfCosArray;
                            if (on != null)
                            {
                                ocProperties[PdfNames.ON] = on;
                            }
                        }
                    }

                    
                    PdfCosArray off = ocProperties[PdfNames.OFF] as PdfCosArray;
                    if (off == null)
                    {
                        PdfCosIndirectReference offIndirectReference = ocProperties[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offIndirectReference != null)
                        {
                            off = this.RebuildDeployment(offIndirectReference, this.securityHandler) as PdfCosArray;
                            if (off != null)
                            {
                                ocProperties[PdfNames.OFF] = off;
                            }
                        }
                    }

                    PdfCosArray locked = ocProperties[PdfNames.Locked] as PdfCosArray;
                    if (locked == null)
                    {
                        PdfCosIndirectReference lockedIndirectReference = ocProperties[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockedIndirectReference != null)
                        {
                            locked = this.RebuildDeployment(lockedIndirectReference, this.securityHandler) as PdfCosArray;
                            if (locked != null)
                            {
                                ocProperties[PdfNames.Locked] = locked;
                            }
                        }
                    }
                }
            }
            //---------------------------
        }

        /// <summary>
        /// Loads /AcroForm the same way as CleanServer loads /OCProperties. It then writes back an
        /// indirect /DR and an indirect /DR /Font, and finally resolves every reference nested
        /// inside the font dictionary.
        /// </summary>
        internal void BuildAction()
        {
            //-------------------acro form
            this.acroFormDictionary = this.catalog[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.acroFormDictionary == null)
            {
                PdfCosIndirectReference acroFormIndirectReference = this.catalog[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroFormIndirectReference != null)
                {
                    this.acroFormDictionary = this.RebuildDeployment(acroFormIndirectReference, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (this.acroFormDictionary != null)
            {
                PdfCosDictionary drDictionary = this.acroFormDictionary[PdfNames.DR] as PdfCosDictionary;
                if (drDictionary == null)
                {
                    PdfCosIndirectReference drDictionaryIndirectReference = this.acroFormDictionary[PdfNames.DR] as PdfCosIndirectReference;
                    if (drDictionaryIndirectReference != null)
                    {
                        drDictionary = this.RebuildDeployment(drDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        if (drDictionary != null)
                        {
                            this.acroFormDictionary[PdfNames.DR] = drDictionary;
                        }
                    }
                }

                if (drDictionary != null)
                {
                    PdfCosDictionary fontDictionary = drDictionary[PdfNames.Font] as PdfCosDictionary;
                    if (fontDictionary == null)
                    {
                        PdfCosIndirectReference fontDictionaryIndirectReference = drDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontDictionaryIndirectReference != null)
                        {
                            fontDictionary = this.RebuildDeployment(fontDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                            if (fontDictionary != null)
                            {
                                drDictionary[PdfNames.Font] = fontDictionary;
                            }
                        }
                    }

                    if (fontDictionary != null)
                    {
                        // toLoadObjStm is false, so containers reached here keep their object
                        // numbers. decrypt is true, so streams flagged by TestDevice are reparsed.
                        this.ResolveTeltanex(fontDictionary, false, true);
                    }
                }
            }
            //-------------------------
        }

        /// <summary>
        /// Only an indirect /Info is resolved. When the trailer holds a direct dictionary or no
        /// /Info, infoDictionary keeps whatever value it already had.
        /// </summary>
        internal void GenerateServer()
        {
            //------------Info dictionary
            PdfCosIndirectReference Info = this.trailers[0][PdfNames.Info] as PdfCosIndirectReference;
            if (Info != null)
            {
                this.infoDictionary = this.RebuildDeployment(Info, this.securityHandler) as PdfCosDictionaryContainer;
            }
            //'---------------
        }

        /// <summary>
        /// Needs catalog /Pages to be a dictionary already, which EditToolbar arranges.
        /// LoadPageTree runs first. pageDictionaries is then emptied, because LoadPageTree may have
        /// added to it, and PublishReference fills it again in tree order together with
        /// pageObjectNumbers.
        /// </summary>
        internal void EnableXmlFile()
        {
            PdfCosDictionary pagesCosDictionary = this.catalog[PdfNames.Pages] as PdfCosDictionary;

            this.LoadPageTree(pagesCosDictionary);

            this.pageDictionaries.Clear();

            this.PublishReference(pagesCosDictionary);
        }

        /// <summary>
        /// Replaces the catalog's indirect /Pages with the page tree root and sets pageCount from
        /// its /Count. A second call finds a dictionary instead of a reference under /Pages and
        /// throws, so it runs once per catalog.
        /// </summary>
        internal PdfCosDictionary EditToolbar()
        {
            PdfCosIndirectReference kidsDictionaryIndirectReference = this.catalog[PdfNames.Pages] as PdfCosIndirectReference;
            if (kidsDictionaryIndirectReference == null)
            {
                throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
            }

            PdfCosDictionaryContainer pagesDictionary = null;
            PdfCosObject pagesObject = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler);
            // && binds tighter than ||, so this throws when the object is null or when its type is
            // neither Dictionary nor Cos.
            if (pagesObject == null || pagesObject.Type != PdfCosObjectType.Dictionary && pagesObject.Type != PdfCosObjectType.Cos)
            {
                throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
            }

            // A plain dictionary is wrapped so that it carries the object number of the reference
            // it came from. A Cos object is already a container and is used as it is.
            if (pagesObject.Type == PdfCosObjectType.Dictionary)
            {
                pagesDictionary = new PdfCosDictionaryContainer(pagesObject as PdfCosDictionary);
                pagesDictionary.EnableProject = kidsDictionaryIndirectReference.ObjectNumber;
                pagesDictionary.OriginalObjectNumber = kidsDictionaryIndirectReference.ObjectNumber;
            }
            else
            {
                pagesDictionary = pagesObject as PdfCosDictionaryContainer;
            }

            this.catalog[PdfNames.Pages] = pagesDictionary;

            if (pagesDictionary[PdfNames.Count] != null)
            {
                // An indirect /Count is resolved and stored back so the read on the next step sees
                // a number.
                if (pagesDictionary[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject Count = this.RebuildDeployment(pagesDictionary[PdfNames.Count] as PdfCosIndirectReference, this.securityHandler);
                    pagesDictionary[PdfNames.Count] = Count;
                }
            }

            // A /Count that is absent or not a number yields 0 here, and with pageCount at 0 every
            // page lookup throws ArgumentOutOfRangeException.
            this.pageCount = pagesDictionary.HideIcon("/Count", 0);

            return pagesDictionary;
        }
        #region main logic

        /// <summary>
        /// Walks the page tree from a pages node. While a node is being walked, /Visited is set on
        /// it, so re-entering that node returns at once and a cyclic /Kids chain ends instead of
        /// recursing without limit.
        /// </summary>
        private void LoadPageTree(PdfCosDictionary pagesCosDictionary)
        {
            if (pagesCosDictionary["/Visited"] != null)
            {
                return;
            }

            pagesCosDictionary["/Visited"] = PdfCosNull.PrintDockingPane;

            PdfCosArray kids = pagesCosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsDictionaryIndirectReference = pagesCosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsDictionaryIndirectReference != null)
                {
                    kids = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler) as PdfCosArray;
                }
            }

            // The node's own /Count decides which branch runs. Example: a root with /Count 10 and
            // two kids takes the first branch and descends. A child with /Count 5 and five kids
            // takes the second branch and collects its leaves.
            int count = pagesCosDictionary.HideIcon("/Count", 0);

            if (kids != null)
            {
                // In this branch every kid given as an indirect reference is resolved and written
                // into the array, gets /Parent set to this node object, and is walked recursively.
                // Kids stored as direct dictionaries are left alone here.
                if (kids.Length != count)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference indReference = kids[i] as PdfCosIndirectReference;
                        if (indReference != null)
                        {
                            PdfCosDictionary kidDictionary = this.RebuildDeployment(indReference, this.securityHandler) as PdfCosDictionary;
                            
                            if (kidDictionary != null)
                            {
                                // Setting /Parent to the object rather than a reference lets the
                                // direct-parent passes of InheritBox, InheritRotation and
                                // ResolvePageResources climb the tree.
                                kidDictionary[PdfNames.Parent] = pagesCosDictionary;
                                kids[i] = kidDictionary;
                                this.LoadPageTree(kidDictionary);
                            }
                        }
                    }

                    kids.IncreaseAssistant = false;
                }
                else
                {
                    // Only kids that are already dictionaries are collected. A kid that is still
                    // an indirect reference is skipped by this loop.
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosDictionary kidDictionary = kids[i] as PdfCosDictionary;
                        if (kidDictionary != null)
                        {
                            kidDictionary[PdfNames.Parent] = pagesCosDictionary;

                            PdfCosDictionaryContainer kidDictionaryContainer = kidDictionary as PdfCosDictionaryContainer;
                            if (kidDictionaryContainer == null)
                            {
                                // Plain dictionaries are wrapped so the list holds
                                // PdfCosDictionaryContainer values only.
                                kidDictionaryContainer = new PdfCosDictionaryContainer(kidDictionary);
                            }

                            this.pageDictionaries.Add(kidDictionaryContainer);
                        }
                    }
                }
            }

            pagesCosDictionary.SaveConfig("/Visited");
            pagesCosDictionary.IncreaseAssistant = false;
        }

        /// <summary>
        /// Full page-tree walk that fills pageDictionaries and pageObjectNumbers in tree order. It
        /// resolves kids and parents in place and prunes kids that do not resolve to a dictionary.
        /// It uses the same /Visited marker as LoadPageTree, so each node is handled once.
        /// </summary>
        internal void PublishReference(PdfCosDictionary pagesCosDictionary)
        {
            if (pagesCosDictionary["/Visited"] != null)
            {
                return;
            }

           
            // Becomes true only when a leaf's container replaced the leaf inside its parent's
            // /Kids, and its value is written to IncreaseAssistant at the end.
            bool changedKids = false;

            pagesCosDictionary["/Visited"] = PdfCosNull.PrintDockingPane;

            PdfCosArray kids = pagesCosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsDictionaryIndirectReference = pagesCosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsDictionaryIndirectReference != null)
                {
                    kids = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler) as PdfCosArray;
                }
            }

            PdfCosIndirectReference parentDictionaryIndirectReference = pagesCosDictionary[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentDictionaryIndirectReference != null)
            {
                // An indirect /Parent is replaced by the resolved object. That lets the count
                // update below, and the leaf lookup of its parent's /Kids, work with objects.
                pagesCosDictionary[PdfNames.Parent] = this.RebuildDeployment(parentDictionaryIndirectReference, this.securityHandler);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kidDictionary = kids[i] as PdfCosDictionary;
                    if (kidDictionary == null)
                    {
                        PdfCosIndirectReference kidDictionaryIndirectReference = kids[i] as PdfCosIndirectReference;
                        if (kidDictionaryIndirectReference != null)
                        {
                            kidDictionary = this.RebuildDeployment(kidDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kidDictionary != null)
                    {
                        kids[i] = kidDictionary;

                        this.PublishReference(kidDictionary);
                    }
                    else
                    {
                        // A kid that cannot be resolved to a dictionary is removed, and i is
                        // stepped back so the element that shifted into slot i is examined next.
                        // Example: removing index 1 of three kids sets i to 0, and the loop's
                        // increment returns to index 1.
                        kids.RemoveAt(i);
                        i--;

                        //---------------------update the count for parental structures
                        PdfCosDictionary currentPagesDictionary = pagesCosDictionary;
                        // Each node from this one up to the root loses one from /Count, unless its
                        // count is already 0. Example: a node going 3 to 2 under a root at 10
                        // leaves the root at 9. Indirect parents are resolved for the climb but
                        // are not written back.
                        while (currentPagesDictionary != null)
                        {
                            int count = currentPagesDictionary.HideIcon(PdfNames.Count, 0);
                            if (count != 0)
                            {
                                count -= 1;
                                currentPagesDictionary[PdfNames.Count] = new PdfCosNumber(count);
                            }
                            PdfCosDictionary parentPagesDictionary = currentPagesDictionary[PdfNames.Parent] as PdfCosDictionary;
                            if (parentPagesDictionary == null)
                            {
                                PdfCosIndirectReference parentDictionaryIndirectReference1 = currentPagesDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                                if (parentDictionaryIndirectReference1 != null)
                                {
                                    parentPagesDictionary = this.RebuildDeployment(parentDictionaryIndirectReference1, this.securityHandler) as PdfCosDictionary;
                                }
                            }
                            currentPagesDictionary = parentPagesDictionary;
                        }
                        //------------------------------------------
                    }
                }

                kids.IncreaseAssistant = false;
            }
            else
            {
                // A node without /Kids is treated as a leaf page. An existing container is reused;
                // otherwise one is built around the node.
                PdfCosDictionaryContainer pageDictionaryContainer = pagesCosDictionary as PdfCosDictionaryContainer;
                if (pageDictionaryContainer == null)
                {
                    pageDictionaryContainer = new PdfCosDictionaryContainer(pagesCosDictionary);

                    //-----------------see if this page dictionary is contained already in some pages object
                    PdfCosDictionaryContainer parentPageDictionaryContainer = pageDictionaryContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (parentPageDictionaryContainer != null)
                    {
                        PdfCosArray parentPagesKidsArray = parentPageDictionaryContainer[PdfNames.Kids] as PdfCosArray;
                        if (parentPagesKidsArray != null)
                        {
                            int index = parentPagesKidsArray.IndexOf(pagesCosDictionary);
                            if (index != -1)
                            {
                                parentPagesKidsArray[index] = pageDictionaryContainer;
                                // The container was built while /Visited was set on
                                // pagesCosDictionary, so SaveConfig("/Visited") is also called on
                                // the container, as it is on the original at the end.
                                pageDictionaryContainer.SaveConfig("/Visited");
                                changedKids = true;
                            }
                        }
                    }
                    //------------------------------------
                }

                this.pageDictionaries.Add(pageDictionaryContainer);

                if (pageDictionaryContainer != null)
                {
                    // OriginalObjectNumber is recorded in the same order as pageDictionaries, so
                    // ProcessDirectory's index matches the page index.
                    this.pageObjectNumbers.Add(pageDictionaryContainer.OriginalObjectNumber);
                }
            }

            pagesCosDictionary.SaveConfig("/Visited");
            pagesCosDictionary.IncreaseAssistant = changedKids;
        }

        /// <summary>
        /// Walks the page tree from catalog /Pages, which must already be a dictionary, and appends
        /// leaf object numbers to pageObjectNumbers. That list is not reset here.
        /// </summary>
        internal void CloneProcess()
        {
            PdfCosDictionary pagesCosDictionary = this.catalog[PdfNames.Pages] as PdfCosDictionary;

            ProcessPageTree(pagesCosDictionary);
        }

        /// <summary>
        /// Same traversal and /Visited guard as PublishReference. Kids are resolved and written
        /// back, unresolvable kids are skipped without pruning, and no count is changed.
        /// </summary>
        private void ProcessPageTree(PdfCosDictionary pagesCosDictionary)
        {
            if (pagesCosDictionary["/Visited"] != null)
            {
                return;
            }

            pagesCosDictionary["/Visited"] = PdfCosNull.PrintDockingPane;

            PdfCosArray kids = pagesCosDictionary[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsDictionaryIndirectReference = pagesCosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsDictionaryIndirectReference != null)
                {
                    kids = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kidDictionary = kids[i] as PdfCosDictionary;
                    if (kidDictionary == null)
                    {
                        PdfCosIndirectReference kidDictionaryIndirectReference = kids[i] as PdfCosIndirectReference;
                        if (kidDictionaryIndirectReference != null)
                        {
                            kidDictionary = this.RebuildDeployment(kidDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    if (kidDictionary != null)
                    {
                        kids[i] = kidDictionary;

                        this.ProcessPageTree(kidDictionary);
                    }
                }

                kids.IncreaseAssistant = false;
            }
            else
            {
                // A leaf is read through PdfCosDictionaryContainer to reach its
                // OriginalObjectNumber.
                this.pageObjectNumbers.Add((pagesCosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            pagesCosDictionary.SaveConfig("/Visited");
            pagesCosDictionary.IncreaseAssistant = false;
        }

        /// <summary>
        /// Loads every xref entry that is not cached yet, in ascending object number. Entries
        /// filled earlier in the loop, for example by unpacking an object stream, are skipped when
        /// their slot is reached.
        /// </summary>
        internal void Deploy()
        {
            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null)
                {
                    if (this.xref[i].ReferencedObject == null)
                    {
                        switch (this.xref[i].Type)
                        {
                            case 'n':
                                //read from disk 
                                long result = this.fileStream.Seek(this.xref[i].Offset, System.IO.SeekOrigin.Begin);
                                // The parser starts at the entry's offset because of the Seek just
                                // before it. Its result is cached before the stream data is read,
                                // so resolving the length below finds this object already in
                                // place.
                                this.xref[i].ReferencedObject = this.parser.ClearStub(this.readBuffer);
                                if (this.xref[i].ReferencedObject is PdfCosStream stream)
                                {
                                    // Stream data is read here only when the stream has a data
                                    // position and no data yet, and only when /Length is an
                                    // indirect reference. A stream with a direct /Length keeps
                                    // what the parser produced.
                                    if (stream.ExtractPath > 0 && stream.InternalStream == null)
                                    {
                                        if (stream[PdfNames.Length] is PdfCosIndirectReference LengthReference)
                                        {
                                            PdfCosNumber Length = this.RebuildDeployment(LengthReference, this.securityHandler) as PdfCosNumber;
                                            if (Length == null)
                                            {
                                                // When the length object does not resolve to a
                                                // number, width × height × 3 is used instead.
                                                // Example: a 100 by 50 image gives 15000 bytes. When
                                                // both entries are missing the result is 0.
                                                int width = stream.HideIcon(PdfNames.Width, 0);
                                                int height = stream.HideIcon(PdfNames.Height, 0);
                                                Length = new PdfCosNumber(width * height * 3);
                                            }

                                            if (Length != null)
                                            {
                                                result = this.fileStream.Seek(stream.ExtractPath, System.IO.SeekOrigin.Begin);

                                                int len = (int)Length.Value;
                                                // SelectBitmap reads len bytes from the data
                                                // position using the current security handler and
                                                // the stream's own object and generation numbers.
                                                stream.InternalStream = this.parser.SelectBitmap(len, (int)stream.EnableProject, (int)stream.SequenceNumber, this.securityHandler, this.readBuffer);
                                            }
                                        }
                                    }
                                }
                                break;
                        
                            case 'o':
                                //read from object stream 
                                PdfCosIndirectReference cosIndirectReference = new PdfCosIndirectReference((int)(this.xref[i].Offset), 0);
                                PdfCosStream objectStream  = this.RebuildDeployment(cosIndirectReference, this.securityHandler) as PdfCosStream;
                                if (objectStream != null)
                                {
                                    // Unpacking fills the xref entries of every object held in
                                    // that stream, not only entry i.
                                    this.ReadObjectStream(objectStream, i);
                                }
                                break;
                            case 'f':
                                // Free entries are cached as the null object, so later resolution
                                // returns it without touching the file.
                                this.xref[i].ReferencedObject = PdfCosNull.PrintDockingPane;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same loading pass as Deploy. The difference is that stream data for directly stored
        /// objects is not read inside the loop: those streams are collected, keyed by xref index,
        /// and read together at the end by ReadStreams, which works out each length from the
        /// offsets around it.
        /// </summary>
        internal void ClearPlugin()
        {
            Dictionary<int, PdfCosStream> streamsToRead = new Dictionary<int, PdfCosStream>();

            for (int i = 0; i < this.xref.Length; i++)
            {
                if (this.xref[i] != null)
                {
                    if (this.xref[i].ReferencedObject == null)
                    {
                        switch (this.xref[i].Type)
                        {
                            case 'n':
                                //read from disk 
                                long result = this.fileStream.Seek(this.xref[i].Offset, System.IO.SeekOrigin.Begin);
                                this.xref[i].ReferencedObject = this.parser.ClearStub(this.readBuffer);
                                if (this.xref[i].ReferencedObject is PdfCosStream cosStream)
                                {
                                    // Streams whose data is missing or empty are both deferred.
                                    if (cosStream.ExtractPath > 0 && (cosStream.InternalStream == null || cosStream.InternalStream.Length == 0))
                                    {
                                        streamsToRead.Add(i, cosStream);
                                    }
                                }


                                break;
                            case 'o':
                                //read from object stream 
                                PdfCosIndirectReference cosIndirectReference = new PdfCosIndirectReference((int)(this.xref[i].Offset), 0);
                                PdfCosStream objectStream = this.RebuildDeployment(cosIndirectReference, this.securityHandler) as PdfCosStream;
                                if (objectStream != null)
                                {                                    
                                    // An object stream loaded earlier in this loop through the 'n'
                                    // branch still has no data, because its read was deferred. Its
                                    // data is therefore read here so it can be unpacked now.
                                    if (objectStream.InternalStream == null)
                                    {
                                        if (objectStream[PdfNames.Length] is PdfCosIndirectReference LengthReference)
                                        {
                                            if (this.RebuildDeployment(LengthReference, this.securityHandler) is PdfCosNumber Length)
                                            {
                                                this.fileStream.Seek(objectStream.ExtractPath, System.IO.SeekOrigin.Begin);

                                                int len = (int)Length.Value;
                                                objectStream.InternalStream = this.parser.SelectBitmap(len, (int)objectStream.EnableProject, (int)objectStream.SequenceNumber, this.securityHandler, this.readBuffer);

                                                // The stream's OriginalObjectNumber is used as the
                                                // streamsToRead key, which removes it from the
                                                // deferred set so ReadStreams does not read it a
                                                // second time.
                                                streamsToRead.Remove((int)objectStream.OriginalObjectNumber);

                                            }
                                        }
                                    }
                                    

                                    // Unpacking happens only when data is present. An object
                                    // stream whose /Length is direct and whose data was deferred
                                    // is not unpacked by this call.
                                    if (objectStream.InternalStream != null)
                                    {
                                        this.ReadObjectStream(objectStream, i);
                                    }
                                }
                                break;
                            case 'f':
                                this.xref[i].ReferencedObject = PdfCosNull.PrintDockingPane;
                                break;
                        }
                    }
                }
            }

            if (streamsToRead.Count > 0)
            {
                this.ReadStreams(streamsToRead);
            }
        }

        /// <summary>
        /// Reads the data of each deferred stream. The declared /Length is checked against the gap
        /// to the next higher xref offset, and when the two disagree the data is cut at the last
        /// endstream bytes found. Decryption runs after that cut.
        /// </summary>
        private void ReadStreams(Dictionary<int, PdfCosStream> streamsToRead)
        {
            long[] orderedOffsets = this.GetSortedOffsets();

            foreach (KeyValuePair<int, PdfCosStream> keyValuePair in streamsToRead)
            {
                PdfCosStream stream = keyValuePair.Value;

                // The subtype decides below whether a missing length may trigger the endstream
                // search: image streams are excluded from that case.
                string streamSybType = stream.JoinForm("/Subtype", "");

                PdfCosNumber length = null;
                PdfCosIndirectReference cosReferenceToLength = stream[PdfNames.Length] as PdfCosIndirectReference;
                if (cosReferenceToLength != null)
                {
                    length = this.RebuildDeployment(cosReferenceToLength, this.securityHandler) as PdfCosNumber;
                }
                else
                {
                    length = stream[PdfNames.Length] as PdfCosNumber;
                }

                if (length == null)
                {
                    // A missing or unresolvable /Length counts as 0, and 0 sends the code to the
                    // computed length below.
                    length = new PdfCosNumber(0);
                }

                //read from disk
                bool streamDataLengthError = false;
                long result = this.fileStream.Seek(stream.ExtractPath, System.IO.SeekOrigin.Begin);
                int len = (int)length.Value;
                int streamLen = 0;

                //determine stream length
                long offset = this.xref[keyValuePair.Key].Offset;
                // Offsets sorted ascending. The scan moves from the first copy of this entry's
                // offset to the first strictly larger one, so duplicates of the same offset are
                // stepped over.
                int indexOfOffset = Array.IndexOf(orderedOffsets, offset);
                if (indexOfOffset != -1)
                {
                    for (; indexOfOffset < orderedOffsets.Length; indexOfOffset++)
                    {
                        if (orderedOffsets[indexOfOffset] > offset)
                        {
                            break; //found next
                        }
                    }

                    // When no larger offset exists, the gap is measured to the end of the parser's
                    // stream. When the offset is not found at all, streamLen stays 0 and len keeps
                    // the declared value.
                    if (indexOfOffset == orderedOffsets.Length)
                    {
                        streamLen = (int)(this.parser.CloseConnection.Length - stream.ExtractPath);
                    }
                    else
                    {
                        streamLen = (int)(orderedOffsets[indexOfOffset] - stream.ExtractPath);
                    }

                    if (len == 0)
                    {
                        len = streamLen; //try with calculated stream length
                        streamDataLengthError = true;
                    }
                }

                bool correctStreamLength = streamSybType != "/Image" && streamDataLengthError;

                //-----------------
                if (len > 0)
                {                    
                    // streamLen is reduced by the 18 characters of the text shown. If it still
                    // exceeds the declared length by more than 8, the gap is used and the
                    // endstream search is run. Example: declared 100 with the next object 200
                    // bytes after the data start gives 182, which is more than 108, so len becomes
                    // 182.
                    streamLen -= "\nendobj\nendstream\n".Length;
                    if (streamLen > len + 8)
                    {
                        //parse for endstream keyword (PDF1.3 and below)
                        correctStreamLength = true;
                        len = streamLen;
                    }

                    if (streamLen != 0)
                    {
                        if (correctStreamLength)
                        {
                            // The data is read here with a fresh FileInfo handler, so the bytes
                            // stay undecrypted until the endstream cut has been made.
                            stream.InternalStream = this.parser.SelectBitmap(len, (int)stream.EnableProject, (int)stream.SequenceNumber, new FileInfo(), this.readBuffer);

                            byte[] endstream = { 0x65, 0x6e, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d };
                            byte[] bytesBuffer = new byte[endstream.Length];

                            if (stream.InternalStream.Length > endstream.Length)
                            {
                                // The scan runs backwards from the last position where the nine
                                // endstream bytes still fit, so the last occurrence wins. Position
                                // 0 is never tested, and the loop ends with p at 0 when nothing
                                // matches.
                                long p = stream.InternalStream.Length - endstream.Length;
                                for (; p > 0; p--)
                                {
                                    stream.InternalStream.Position = p;
                                    int read = stream.InternalStream.Read(bytesBuffer, 0, bytesBuffer.Length);

                                    if (TeltanexQueue.EnableClient(endstream, 0, bytesBuffer, 0, endstream.Length))
                                    {
                                        break;
                                    }
                                }

                                if (p > 0)
                                {
                                    // The data is cut at the match, dropping the keyword and
                                    // everything after it.
                                    stream.InternalStream.SetLength(p);
                                }
                                else if (stream.InternalStream.Length <= 21)
                                {
                                    // With no match, data of 21 bytes or less is emptied and
                                    // longer data is kept whole. Data no longer than the nine-byte
                                    // keyword is emptied on the branch below.
                                    stream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                stream.InternalStream.SetLength(0);
                            }

                            //decrypt all the same with and without supplied length
                            if (stream.InternalStream.Length > 0 && !(this.securityHandler is FileInfo))
                            {
                                stream.InternalStream = this.securityHandler.PublishReference(stream.InternalStream, (int)stream.EnableProject, (int)stream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // Lengths that were trusted are read with the document's handler, so
                            // the data comes out already processed by it.
                            stream.InternalStream = this.parser.SelectBitmap(len, (int)stream.EnableProject, (int)stream.SequenceNumber, this.securityHandler, this.readBuffer);
                        }
                    }
                    else
                    {
                        // A zero gap, or a length that is not positive, leaves the stream with an
                        // empty block stream rather than null.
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
        /// One value per xref slot, with null slots contributing 0 and entries of every type
        /// contributing their Offset, all sorted ascending for ReadStreams' next-offset search.
        /// </summary>
        private long[] GetSortedOffsets()
        {
            long[] result = new long[this.xref.Length];
            for (int j = 0; j < this.xref.Length; j++)
            {
                if (this.xref[j] != null)
                {
                    result[j] = this.xref[j].Offset;
                }
            }
            Array.Sort(result);
            return result;
        }

        /// <summary>
        /// Looks up key in the catalog and, failing that, in the /Names dictionary. An indirect
        /// value is resolved and written back into whichever dictionary held it, and then every
        /// reference nested inside it is resolved.
        /// </summary>
        internal void InsertCommand(string key)
        {
            PdfCosDictionary cosDictionary = this.catalog;

            PdfCosObject command = cosDictionary[key];

            if (command == null)
            {
                PdfCosDictionary namesCosDictionary = cosDictionary[PdfNames.Names] as PdfCosDictionary;
                // An indirect /Names is resolved and stored in the catalog, so the methods that
                // read /Names later find a dictionary.
                if (namesCosDictionary == null)
                {
                    //-----Names dictionary can be indirect reference to dictionary
                    PdfCosIndirectReference namesDictionaryIndirectReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesDictionaryIndirectReference != null)
                    {
                        namesCosDictionary = this.RebuildDeployment(namesDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        if (namesCosDictionary != null)
                        {
                            this.catalog[PdfNames.Names] = namesCosDictionary;
                        }
                    }
                    //---------
                }

                if (namesCosDictionary != null)
                {
                    cosDictionary = namesCosDictionary;
                    command = cosDictionary[key];
                }
            }

            // If the key is in neither dictionary, command stays null and nothing is written.
            if (command != null)
            {
                if (command.Type == PdfCosObjectType.IndirectReference)
                {
                    command = this.RebuildDeployment(command as PdfCosIndirectReference, this.securityHandler);
                }
            }

            if (command != null)
            {
                cosDictionary[key] = command;
                if (command.Type == PdfCosObjectType.Cos)
                {
                    //command is dictionary - scan it for indirect references
                    this.ResolveTeltanex(command, false, true);
                }
                else if (command.Type == PdfCosObjectType.Dictionary || command.Type == PdfCosObjectType.Array)
                {
                    this.ResolveTeltanex(command, false, true);
                }
            }
        }

        /// <summary>
        /// Prepares the page tree with LoadPageTree and then returns the fully resolved /Outlines
        /// dictionary, or null when there is none. An indirect /Outlines is resolved but the
        /// catalog keeps the reference.
        /// </summary>
        internal PdfCosDictionary ShowContext()
        {
            PdfCosDictionary pagesCosDictionary = this.catalog[PdfNames.Pages] as PdfCosDictionary;

            this.LoadPageTree(pagesCosDictionary);

            PdfCosDictionary outlinesDictionary = this.catalog[PdfNames.Outlines] as PdfCosDictionary;
            if (outlinesDictionary == null)
            {
                PdfCosIndirectReference outlinesDictionaryIndirectReference = this.catalog[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesDictionaryIndirectReference != null)
                {
                    outlinesDictionary = this.RebuildDeployment(outlinesDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                }
            }

            if (outlinesDictionary != null)
            {
                // toLoadObjStm is true, so containers reached are flagged through EnableProject
                // and IncreaseAssistant. Page objects met inside destination arrays stay
                // references, as ResolveTeltanex handles them.
                this.ResolveTeltanex(outlinesDictionary, true, true);
            }

            return outlinesDictionary;
        }

        /// <summary>
        /// Resolves catalog /Names and its /JavaScript tree and writes both back as objects. The
        /// JavaScript tree is then deep-resolved, with containers flagged as in ShowContext.
        /// </summary>
        internal void SearchDrive()
        {
            //----------------names dictionary
            PdfCosDictionary namesDictionary = this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryIndirectReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryIndirectReference != null)
                {
                    namesDictionary = this.RebuildDeployment(namesDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        this.catalog[PdfNames.Names] = namesDictionary;
                    }
                }
            }

            if (namesDictionary != null)
            {
                //--------------JavaScript Names
                PdfCosDictionary javaScriptDictionary = namesDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (javaScriptDictionary == null)
                {
                    PdfCosIndirectReference javaScriptDictionaryIndirectReference = namesDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javaScriptDictionaryIndirectReference != null)
                    {
                        javaScriptDictionary = this.RebuildDeployment(javaScriptDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                    }
                }

                if (javaScriptDictionary != null)
                {
                    namesDictionary[PdfNames.JavaScript] = javaScriptDictionary;
                    this.ResolveTeltanex(javaScriptDictionary, true, true);
                }
                //-------------------
            }
            //------------------------
        }

        /// <summary>
        /// Same steps as SearchDrive for the /EmbeddedFiles tree, except that decrypt is passed
        /// through, so with false, cached streams flagged by TestDevice are not reparsed.
        /// </summary>
        internal void CheckIcon(bool decrypt)
        {
            //----------------names dictionary
            PdfCosDictionary namesDictionary = this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryIndirectReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryIndirectReference != null)
                {
                    namesDictionary = this.RebuildDeployment(namesDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        this.catalog[PdfNames.Names] = namesDictionary;
                    }
                }
            }

            if (namesDictionary != null)
            {
                //--------------Embedded Files names
                PdfCosDictionary embeddedFilesListDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFilesListDictionary == null)
                {
                    PdfCosIndirectReference embeddedFilesListDictionaryIndirect = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (embeddedFilesListDictionaryIndirect != null)
                    {
                        embeddedFilesListDictionary = this.RebuildDeployment(embeddedFilesListDictionaryIndirect, this.securityHandler) as PdfCosDictionary;
                    }
                }

                if (embeddedFilesListDictionary != null)
                {
                    namesDictionary[PdfNames.EmbeddedFiles] = embeddedFilesListDictionary;
                    this.ResolveTeltanex(embeddedFilesListDictionary, true, decrypt);
                }
                //-------------------
            }
            //------------------------
        }

        /// <summary>
        /// Same steps as SearchDrive for the /Dests named-destination tree, always decrypting.
        /// </summary>
        internal void AddTextFile()
        {
            //----------------names dictionary
            PdfCosDictionary namesDictionary = this.catalog[PdfNames.Names] as PdfCosDictionary;
            if (namesDictionary == null)
            {
                PdfCosIndirectReference namesDictionaryIndirectReference = this.catalog[PdfNames.Names] as PdfCosIndirectReference;
                if (namesDictionaryIndirectReference != null)
                {
                    namesDictionary = this.RebuildDeployment(namesDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                    if (namesDictionary != null)
                    {
                        this.catalog[PdfNames.Names] = namesDictionary;
                    }
                }
            }

            if (namesDictionary != null)
            {
                //--------------Named Destinations
                PdfCosDictionary destinationsDictionary = namesDictionary[PdfNames.Dests] as PdfCosDictionary;
                if (destinationsDictionary == null)
                {
                    PdfCosIndirectReference destinationsDictionaryIndirectReference = namesDictionary[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destinationsDictionaryIndirectReference != null)
                    {
                        destinationsDictionary = this.RebuildDeployment(destinationsDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                    }
                }

                if (destinationsDictionary != null)
                {
                    namesDictionary[PdfNames.Dests] = destinationsDictionary;
                    this.ResolveTeltanex(destinationsDictionary, true, true);
                }
                //-------------------
            }
            //------------------------
        }

        /// <summary>
        /// Finds a page by index and resolves its entries according to the flags. /Annots is
        /// deep-resolved only when resolveAnnotations is set. /Contents is normalised only when
        /// resolveContents is set. /Resources categories, /Group and every other indirect entry are
        /// always resolved.
        /// </summary>
        internal PdfCosDictionary ChangeComponent(int pageNumber, bool resolveAnnotations, bool resolveContents)
        {
            if (pageNumber < 0 || pageNumber >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            // SaveConfig repeats the range check and walks the tree from catalog /Pages to the
            // requested leaf.
            PdfCosDictionary pageDictionary = this.SaveConfig(pageNumber);

            foreach (string key in pageDictionary.Keys)
            {
                switch (key)
                {
                    case "/Annots":
                        if (resolveAnnotations)
                        {
                            this.ResolveTeltanex(pageDictionary[PdfNames.Annots], false, true);
                        }
                        break;
                    case "/Contents":
                        if (resolveContents)
                        {
                            PdfCosObject Contents = pageDictionary[PdfNames.Contents];
                            if (Contents.Type == PdfCosObjectType.IndirectReference)
                            {
                                PdfCosIndirectReference ref1 = Contents as PdfCosIndirectReference;
                                long ref1ObjectNumber = ref1.ObjectNumber;
                                // Only an indirect /Contents is handled. A direct array or stream
                                // is left as it is.
                                Contents = this.RebuildDeployment(ref1, this.securityHandler);

                                if (Contents.Type == PdfCosObjectType.Cos)
                                {
                                    // For a single content stream the cache slot is cleared and
                                    // the page gets a one-element array holding the original
                                    // reference. A later RebuildDeployment of that number then
                                    // parses the stream again from the file.
                                    this.xref[ref1ObjectNumber].ReferencedObject = null;

                                    PdfCosArray contentAsArray = new PdfCosArray();
                                    contentAsArray.Add(ref1);

                                    pageDictionary[PdfNames.Contents] = contentAsArray;
                                }
                                else if (Contents.Type == PdfCosObjectType.Array)
                                {
                                    // For an array the cache slot is also cleared, but the
                                    // resolved array is stored on the page directly.
                                    this.xref[ref1ObjectNumber].ReferencedObject = null;

                                    pageDictionary[PdfNames.Contents] = Contents;
                                }
                            }
                        }
                        break;
                    case "/Resources":
                        PdfCosObject Resources = pageDictionary[PdfNames.Resources];
                        if (Resources.Type == PdfCosObjectType.IndirectReference)
                        {
                            Resources = this.RebuildDeployment(Resources as PdfCosIndirectReference, this.securityHandler);
                        }

                        if (Resources == null)
                        {
                            // continue moves on to the next key and skips storing and resolving
                            // the resources.
                            continue;
                        }

                        pageDictionary[PdfNames.Resources] = Resources;

                        PdfCosDictionary resources = Resources as PdfCosDictionary;
                        // Only one level is resolved here: each category that is an indirect
                        // reference becomes its object, and references inside those objects are
                        // left as they are.
                        PdfCosIndirectReference fontsIndirect = resources[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontsIndirect != null)
                        {
                            resources[PdfNames.Font] = this.RebuildDeployment(fontsIndirect, this.securityHandler);
                        }

                        PdfCosIndirectReference xobjectIndirect = resources[PdfNames.XObject] as PdfCosIndirectReference;
                        if (xobjectIndirect != null)
                        {
                            resources[PdfNames.XObject] = this.RebuildDeployment(xobjectIndirect, this.securityHandler);
                        }

                        PdfCosIndirectReference colorSpaceIndirect = resources[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (colorSpaceIndirect != null)
                        {
                            resources[PdfNames.ColorSpace] = this.RebuildDeployment(colorSpaceIndirect, this.securityHandler);
                        }

                        PdfCosIndirectReference fillPatternIndirect = resources[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (fillPatternIndirect != null)
                        {
                            resources[PdfNames.Pattern] = this.RebuildDeployment(fillPatternIndirect, this.securityHandler);
                        }

                        PdfCosIndirectReference shadingPatternIndirect = resources[PdfNames.Shading] as PdfCosIndirectReference;
                        if (shadingPatternIndirect != null)
                        {
                            resources[PdfNames.Shading] = this.RebuildDeployment(shadingPatternIndirect, this.securityHandler);
                        }

                        PdfCosIndirectReference propertiesIndirect = resources[PdfNames.Properties] as PdfCosIndirectReference;
                        if (propertiesIndirect != null)
                        {
                            resources[PdfNames.Properties] = this.RebuildDeployment(propertiesIndirect, this.securityHandler);
                        }

                        resources.IncreaseAssistant = false;
                        break;
                    case "/Group":
                        // /Group is deep-resolved whatever the flags.
                        this.ResolveTeltanex(pageDictionary[PdfNames.Group], false, true);
                        break;
                    default:
                        PdfCosObject obj = pageDictionary[key];
                        // Any other indirect entry is replaced by its object one level deep.
                        if (obj.Type == PdfCosObjectType.IndirectReference)
                        {
                            obj = this.RebuildDeployment(obj as PdfCosIndirectReference, this.securityHandler);
                            pageDictionary[key] = obj;
                        }
                        break;
                }
            }

            pageDictionary.IncreaseAssistant = false;
            return pageDictionary;
        }

        /// <summary>
        /// Returns one page dictionary per requested index, with merged resources and inherited
        /// boxes and rotation. With clonePages, each page is replaced by the result of
        /// DatabaseResolver.ConnectDatabase and deep-resolved. The xref field in use is restored
        /// before returning.
        /// </summary>
        internal PdfCosDictionary[] CloneIcon(int[] pageNumbers, bool clonePages, bool useOriginalXref)
        {
            PdfXrefEntry[] xrefEntries = this.xref;

            if (clonePages)
            {
                // Unless useOriginalXref is set, a copy of every entry becomes the active table.
                // Objects resolved while cloning are then cached in the copies, and the original
                // entries are left unchanged once the table is restored at the end.
                if (!useOriginalXref)
                {
                    //create copy of xref
                    PdfXrefEntry[] xrefEntriesCopy = new PdfXrefEntry[this.xref.Length];
                    for (int i = 0; i < xrefEntriesCopy.Length; i++)
                    {
                        if (this.xref[i] != null)
                        {
                            xrefEntriesCopy[i] = new PdfXrefEntry(this.xref[i]);
                        }
                    }

                    this.xref = xrefEntriesCopy;
                }
            }

            PdfCosDictionary[] result = new PdfCosDictionary[pageNumbers.Length];
            for (int i = 0; i < pageNumbers.Length; i++)
            {
                PdfCosDictionary pageDictionary = null;
                // pageDictionaries is used when it holds that index. Otherwise the page is located
                // in the tree through SaveConfig.
                if (pageNumbers[i] < this.pageDictionaries.Count)
                {
                    pageDictionary = this.pageDictionaries[pageNumbers[i]];
                }

                if (pageDictionary == null)
                {
                    pageDictionary = this.SaveConfig(pageNumbers[i]);
                }

                this.ResolvePageResources(pageDictionary);

                if (clonePages)
                {
                    // The original object number is carried over to the dictionary returned by
                    // ConnectDatabase, so callers can still match it with ProcessDirectory.
                    long originalObjectNumber = (pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber;
                    pageDictionary = DatabaseResolver.ConnectDatabase(pageDictionary);
                    (pageDictionary as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;


                    this.ResolveTeltanex(pageDictionary, true, true);

                    PdfCosArray annots = pageDictionary[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        //create copy of Annots
                        PdfCosArray annotsCopy = new PdfCosArray();
                        for (int j = 0; j < annots.Length; j++)
                        {
                            annotsCopy.Add(annots[j]);
                        }
                        pageDictionary[PdfNames.Annots] = annotsCopy;
                    }
                }

                // Inheritance runs after cloning, so the inherited values are set on the
                // dictionary that is returned.
                this.InheritBox(pageDictionary, PdfNames.MediaBox);
                this.InheritBox(pageDictionary, PdfNames.CropBox);
                this.InheritBox(pageDictionary, PdfNames.TrimBox);
                this.InheritBox(pageDictionary, PdfNames.BleedBox);
                this.InheritBox(pageDictionary, PdfNames.ArtBox);
                this.InheritRotation(pageDictionary);

                result[i] = pageDictionary;
            }

            this.xref = xrefEntries;
            return result;
        }

        /// <summary>
        /// Copies the named box from the nearest ancestor when the page lacks it. When /Parent is a
        /// reference, only the first loop can find a value. When /Parent is a dictionary, the
        /// second loop runs and its result replaces that of the first.
        /// </summary>
        private void InheritBox(PdfCosDictionary pageDictionary, PdfCosName name)
        {
            if (pageDictionary[name] == null)
            {
                PdfCosArray mediaBox = null;
                if (pageDictionary[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference indRefUp = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    // Climbs through references using only objects already cached in xref. An
                    // ancestor that is not loaded, or an entry that is missing, stops the climb.
                    while (indRefUp != null)
                    {
                        PdfXrefEntry xe = this.BuildStore[(int)indRefUp.ObjectNumber];
                        if (xe == null)
                        {
                            break;
                        }

                        PdfCosDictionary pageDictionaryUp = xe.ReferencedObject as PdfCosDictionary;
                        if (pageDictionaryUp == null)
                        {
                            break;
                        }

                        mediaBox = pageDictionaryUp[name] as PdfCosArray;
                        if (mediaBox != null)
                        {
                            break;
                        }

                        indRefUp = pageDictionaryUp[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    // Climbs through direct parent dictionaries, such as those LoadPageTree sets.
                    // The set stops the loop when an ancestor repeats.
                    HashSet<PdfCosDictionary> processedDictionaries = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary currentPageDictionaryUp = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                    while (currentPageDictionaryUp != null)
                    {
                        if (processedDictionaries.Contains(currentPageDictionaryUp))
                        {
                            //parental structure is corrupted. guard against StackOverflowException.
                            break;
                        }
                        processedDictionaries.Add(currentPageDictionaryUp);

                        mediaBox = currentPageDictionaryUp[name] as PdfCosArray;
                        if (mediaBox == null)
                        {
                            PdfCosIndirectReference indRefBox = currentPageDictionaryUp[name] as PdfCosIndirectReference;
                            if (indRefBox != null)
                            {
                                // An indirect box on an ancestor is loaded into its xref entry if
                                // needed, and that entry must hold an array.
                                PdfXrefEntry xe = this.BuildStore[(int)indRefBox.ObjectNumber];
                                if (xe == null)
                                {
                                    break;
                                }

                                if (xe.ReferencedObject == null)
                                {
                                    xe.ReferencedObject = this.RebuildDeployment(indRefBox, this.securityHandler) as PdfCosArray;
                                }
                                mediaBox = xe.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (mediaBox != null)
                        {
                            break;
                        }

                        currentPageDictionaryUp = currentPageDictionaryUp[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (mediaBox != null)
                {
                    // The ancestor's array object itself is stored, so the page and that ancestor
                    // share one array. Example: a page without /CropBox under a node with a
                    // four-number /CropBox gets that same array.
                    pageDictionary[name] = mediaBox;
                }
            }
        }

        /// <summary>
        /// Same two-loop climb as InheritBox for /Rotate. A value is accepted only when it is, or
        /// resolves to, a number.
        /// </summary>
        private void InheritRotation(PdfCosDictionary pageDictionary)
        {
            if (pageDictionary[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotation = null;
                if (pageDictionary[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference indRefUp = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                    while (indRefUp != null)
                    {
                        PdfXrefEntry xe = this.BuildStore[(int)indRefUp.ObjectNumber];
                        if (xe == null)
                        {
                            break;
                        }

                        PdfCosDictionary pageDictionaryUp = xe.ReferencedObject as PdfCosDictionary;
                        if (pageDictionaryUp == null)
                        {
                            break;
                        }

                        rotation = pageDictionaryUp[PdfNames.Rotate] as PdfCosNumber;
                        if (rotation != null)
                        {
                            break;
                        }

                        indRefUp = pageDictionaryUp[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    HashSet<PdfCosDictionary> processedDictionaries = new HashSet<PdfCosDictionary>();
                    PdfCosDictionary currentPageDictionaryUp = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                    while (currentPageDictionaryUp != null)
                    {
                        if (processedDictionaries.Contains(currentPageDictionaryUp)) //parental structure is corrupted. guard against StackOverflowException.
                        {
                            break;
                        }
                        processedDictionaries.Add(currentPageDictionaryUp);


                        rotation = currentPageDictionaryUp[PdfNames.Rotate] as PdfCosNumber;
                        if (rotation == null)
                        {
                            PdfCosIndirectReference indRefRotate = currentPageDictionaryUp[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (indRefRotate != null)
                            {
                                PdfXrefEntry xe = this.BuildStore[(int)indRefRotate.ObjectNumber];
                                if (xe == null)
                                {
                                    break;
                                }

                                if (xe.ReferencedObject == null)
                                {
                                    xe.ReferencedObject = this.RebuildDeployment(indRefRotate, this.securityHandler) as PdfCosNumber;
                                }
                                rotation = xe.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotation != null)
                        {
                            break;
                        }

                        currentPageDictionaryUp = currentPageDictionaryUp[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rotation != null)
                {
                    pageDictionary[PdfNames.Rotate] = rotation;
                }
            }
        }

        /// <summary>
        /// Finds the nearest inherited /Resources and the page's own resources, resolves the
        /// categories of both, and stores the merged or inherited dictionary under the page's
        /// /Resources.
        /// </summary>
        private void ResolvePageResources(PdfCosDictionary pageDictionary)
        {
            //---resources
            PdfCosDictionary inheritedResources = null;
            if (pageDictionary[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference indirectParent = pageDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                // First climb: through indirect parents, using only xref entries that are already
                // cached, and accepting only a direct /Resources dictionary.
                while (indirectParent != null)
                {
                    PdfXrefEntry xeParent = this.BuildStore[(int)indirectParent.ObjectNumber];
                    if (xeParent == null)
                    {
                        break;
                    }

                    PdfCosDictionary parentDictionary = xeParent.ReferencedObject as PdfCosDictionary;
                    if (parentDictionary == null)
                    {
                        break;
                    }

                    inheritedResources = parentDictionary[PdfNames.Resources] as PdfCosDictionary;
                    if (inheritedResources != null)
                    {
                        break;
                    }

                    indirectParent = parentDictionary[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // Second climb: through direct parent dictionaries, with a repeat guard. An
                // indirect /Resources is loaded through its xref entry. When the second climb
                // runs, its result replaces that of the first.
                HashSet<PdfCosDictionary> processedDictionaries = new HashSet<PdfCosDictionary>();
                PdfCosDictionary currentParentDictionary = pageDictionary[PdfNames.Parent] as PdfCosDictionary;
                while (currentParentDictionary != null)
                {
                    if (processedDictionaries.Contains(currentParentDictionary)) //parental structure is corrupted. guard against StackOverflowException.
                    {
                        break;
                    }
                    processedDictionaries.Add(currentParentDictionary);

                    inheritedResources = currentParentDictionary[PdfNames.Resources] as PdfCosDictionary;
                    if (inheritedResources == null)
                    {
                        indirectParent = currentParentDictionary[PdfNames.Resources] as PdfCosIndirectReference;
                        if (indirectParent != null)
                        {
                            PdfXrefEntry xeParent = this.BuildStore[(int)indirectParent.ObjectNumber];
                            if (xeParent != null)
                            {
                                if (xeParent.ReferencedObject == null)
                                {
                                    xeParent.ReferencedObject = this.RebuildDeployment(indirectParent, this.securityHandler);
                                }

                                inheritedResources = xeParent.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (inheritedResources != null)
                    {
                        break;
                    }

                    currentParentDictionary = currentParentDictionary[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary resources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                PdfCosIndirectReference indirectResources = pageDictionary[PdfNames.Resources] as PdfCosIndirectReference;
                if (indirectResources != null)
                {
                    // An indirect page /Resources is loaded into its xref entry, and /Type is then
                    // set to null on the loaded dictionary.
                    PdfXrefEntry xeResources = this.BuildStore[(int)indirectResources.ObjectNumber];
                    if (xeResources != null)
                    {
                        if (xeResources.ReferencedObject == null)
                        {
                            xeResources.ReferencedObject = this.RebuildDeployment(indirectResources, this.securityHandler);
                        }

                        resources = xeResources.ReferencedObject as PdfCosDictionary;
                        if (resources != null)
                        {
                            resources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (resources != null)
            {
                // Categories are resolved on both dictionaries before merging, so the merge works
                // on objects rather than references.
                this.ResolveResourceCategory(PdfNames.Font, resources);
                this.ResolveResourceCategory(PdfNames.XObject, resources);
                this.ResolveResourceCategory(PdfNames.ExtGState, resources);
                this.ResolveResourceCategory(PdfNames.Shading, resources);
                this.ResolveResourceCategory(PdfNames.Pattern, resources);
                this.ResolveResourceCategory(PdfNames.Properties, resources);
                this.ResolveResourceCategory(PdfNames.ColorSpace, resources);
            }

            if (inheritedResources != null)
            {
                this.ResolveResourceCategory(PdfNames.Font, inheritedResources);
                this.ResolveResourceCategory(PdfNames.XObject, inheritedResources);
                this.ResolveResourceCategory(PdfNames.ExtGState, inheritedResources);
                this.ResolveResourceCategory(PdfNames.Shading, inheritedResources);
                this.ResolveResourceCategory(PdfNames.Pattern, inheritedResources);
                this.ResolveResourceCategory(PdfNames.Properties, inheritedResources);
                this.ResolveResourceCategory(PdfNames.ColorSpace, inheritedResources);
            }

            //dectect overwritten resources by merging resources with inherited resources
            if (resources != null && inheritedResources != null)
            {
                // Merging runs only when the page and the ancestor hold different dictionaries.
                // The result comes from IconTree.RebuildActivity.
                if (!ReferenceEquals(resources, inheritedResources))
                {
                    resources = IconTree.RebuildActivity(resources, inheritedResources);
                }
            }
            else
            {
                resources = inheritedResources;
            }

            if (resources != null)
            {
                if (resources.Type == PdfCosObjectType.Cos)
                {
                    resources = new PdfCosDictionary(resources.JoinResource);//so that dictionary is cloned !!!
                }
                pageDictionary[PdfNames.Resources] = resources;
            }
        }

        /// <summary>
        /// Replaces one indirect resource category with its object. The object is loaded into its
        /// xref entry first if needed, so every page using that category shares the same instance.
        /// </summary>
        private void ResolveResourceCategory(PdfCosName name, PdfCosDictionary resources)
        {
            PdfCosIndirectReference fontsIndirect = resources[name] as PdfCosIndirectReference;
            if (fontsIndirect != null)
            {
                PdfXrefEntry xe = this.BuildStore[(int)fontsIndirect.ObjectNumber];
                if (xe != null)
                {
                    if (xe.ReferencedObject == null)
                    {
                        xe.ReferencedObject = this.RebuildDeployment(fontsIndirect, this.securityHandler);
                    }

                    PdfCosDictionary fontsDictionary = xe.ReferencedObject as PdfCosDictionary;
                    if (fontsDictionary != null)
                    {
                        // SaveGroup is read by ResolveTeltanex, where a true value causes the
                        // object to be pushed for traversal.
                        fontsDictionary.SaveGroup = true;
                    }

                    // The cached object is stored even when it is not a dictionary. When the xref
                    // entry is missing, the reference stays.
                    resources[name] = xe.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary holding only the page entries needed to display it: MediaBox,
        /// CropBox, Rotate, Contents, Resources, Group and Annots. Missing ones are stored as null
        /// values. It is then deep-resolved with containers flagged.
        /// </summary>
        internal PdfCosDictionary UncheckConnection(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary pageDictionary = this.SaveConfig(pageNumber);

            // The boxes are inherited onto the tree's own page dictionary first, so the copies
            // below pick up inherited values. /Rotate is copied only as set on the page itself.
            this.InheritBox(pageDictionary, PdfNames.MediaBox);
            this.InheritBox(pageDictionary, PdfNames.CropBox);

            PdfCosDictionary pageDictionaryClone = new PdfCosDictionary();
            pageDictionaryClone[PdfNames.MediaBox] = pageDictionary[PdfNames.MediaBox];
            pageDictionaryClone[PdfNames.CropBox] = pageDictionary[PdfNames.CropBox];
            pageDictionaryClone[PdfNames.Rotate] = pageDictionary[PdfNames.Rotate];
            pageDictionaryClone[PdfNames.Contents] = pageDictionary[PdfNames.Contents];
            pageDictionaryClone[PdfNames.Resources] = pageDictionary[PdfNames.Resources];
            pageDictionaryClone[PdfNames.Group] = pageDictionary[PdfNames.Group];
            pageDictionaryClone[PdfNames.Annots] = pageDictionary[PdfNames.Annots];

            // Deep resolution replaces references in the clone. /Page and /Pages containers
            // reached through it stay references, as ResolveTeltanex handles them.
            this.ResolveTeltanex(pageDictionaryClone, true, true);//resolve with indirect references

            this.InheritBox(pageDictionaryClone, PdfNames.MediaBox);
            this.InheritBox(pageDictionaryClone, PdfNames.CropBox);

            PdfCosArray annots = pageDictionaryClone[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                //create copy of Annots
                PdfCosArray annotsCopy = new PdfCosArray();
                for (int j = 0; j < annots.Length; j++)
                {
                    annotsCopy.Add(annots[j]);
                }
                pageDictionaryClone[PdfNames.Annots] = annotsCopy;
            }

            return pageDictionaryClone;
        }

        #endregion

        #region methods

        /// <summary>
        /// The parser over the same stream. A caller that reads through it moves the position used
        /// by every method here.
        /// </summary>
        internal NetworkScope EditView
        {
            get
            {
                return this.parser;
            }
        }

        internal PdfSecurityHandler CheckEditor
        {
            get
            {
                return this.securityHandler;
            }
        }

        internal string ViewDialog
        {
            get
            {
                return this.pdfVersion;
            }
        }

        internal long RemoveDomain
        {
            get
            {
                return this.startXrefOffset;
            }
        }

        internal bool PublishActivity
        {
            get
            {
                return this.isXrefStream;
            }
        }

        internal LineDesigner RebuildAction
        {
            get { return this.catalog; }
        }

        internal PdfCosDictionary IncreaseAssistant
        {
            get { return this.ocPropertiesDictionary; }
        }

        internal PdfCosDictionary ResolveTemplate
        {
            get { return this.acroFormDictionary; }
        }

        internal PdfCosDictionaryContainer QuoteMenuItem
        {
            get { return this.infoDictionary; }
        }

        /// <summary>
        /// The live table. During CloneIcon it returns the working copy, because InheritBox and the
        /// resource helpers read it through this property.
        /// </summary>
        internal PdfXrefEntry[] BuildStore
        {
            get { return this.xref; }
        }

        internal List<PdfCosDictionaryContainer> NavigateNode
        {
            get { return this.pageDictionaries; }
        }

        /// <summary>
        /// The setter changes the bound used by every page lookup without touching the page tree.
        /// </summary>
        internal int UncheckOptions
        {
            get { return this.pageCount; }
            set { this.pageCount = value; }
        }

        internal long DisableDeployment
        {
            get { return this.xref.Length; }
        }

        /// <summary>
        /// Opens the document. It locates the header and startxref, reads the whole xref chain, and
        /// rejects the file if any in-use entry points outside it. It then sets up security (or a
        /// FileInfo handler when loadSecurity is false) and checks that the catalog resolves and
        /// has an indirect /Pages.
        /// </summary>
        internal bool ShowTeltanex(string password, bool loadSecurity)
        {
            bool success = false;
            // Returns -1 when the marker is not found in the first 1024 bytes. A non-zero value is
            // also used as the retry shift for xref offsets.
            int headerPos = this.EnableProject();
            if (headerPos >= 0)
            {
                this.startXrefOffset = this.PublishMethod();
                // A missing startxref gives -1 and an offset of 0 is rejected as well, so both
                // fail here.
                if (this.startXrefOffset > 0)
                {
                    if (this.JoinResource(this.readBuffer, this.startXrefOffset, headerPos))
                    {
                        //check whether all in-use xref entries point inside the file
                        success = true;
                        // Only 'n' entries are checked, since for 'o' entries Offset holds an
                        // object stream number rather than a file position.
                        for (int i = 0; i < this.xref.Length; i++)
                        {
                            if (this.xref[i] != null && this.xref[i].Type == 'n')
                            {
                                if (this.xref[i].Offset < 0 || this.xref[i].Offset >= this.fileStream.Length)
                                {
                                    success = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (success)
            {
                if (loadSecurity)
                {
                    this.UncheckAssembly(password);
                }
                else
                {
                    this.securityHandler = new FileInfo();
                }

                //resolve document catalog
                PdfCosDictionaryContainer documentCatalogDictionary = null;
                PdfCosIndirectReference rootIndirect = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootIndirect != null)
                {
                    documentCatalogDictionary = this.RebuildDeployment(rootIndirect, this.securityHandler) as PdfCosDictionaryContainer;
                }

                // A catalog that is missing, or that resolves to something other than a container,
                // makes the method return false instead of throwing.
                success = documentCatalogDictionary != null;

                if (success)
                {
                    //document Catalog dictionary should contain reference to Pages entry
                    PdfCosIndirectReference kidsDictionaryIndirectReference = documentCatalogDictionary[PdfNames.Pages] as PdfCosIndirectReference;
                    success = kidsDictionaryIndirectReference != null;

                    if (success & loadSecurity)
                    {
                        // With security loaded, the page tree root must also resolve to a
                        // container for the open to count as successful.
                        success = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler) is PdfCosDictionaryContainer;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Creates the table or grows it, never shrinking it, and keeps existing entries at their
        /// indices. Example: a 10-slot table asked for 25 becomes 25 slots with the first 10
        /// copied.
        /// </summary>
        private void EnsureXrefSize(long size)
        {
            if (this.xref == null)
            {
                this.xref = new PdfXrefEntry[size];
            }
            else
            {
                if (size > this.xref.Length) //increase size of xrefTable if needed
                {
                    PdfXrefEntry[] temp = new PdfXrefEntry[size];
                    Array.Copy(this.xref, 0, temp, 0, this.xref.Length);
                    this.xref = temp;
                }
            }
        }

        /// <summary>
        /// Reads the first 1024 bytes into readBuffer and returns the marker position. The three
        /// bytes after the five-byte marker are passed to StreamTree.CloneProcess.RebuildAssembly
        /// to get pdfVersion. Example: a header at 0 gives bytes 5 to 7.
        /// </summary>
        internal int EnableProject()
        {
            long pos = this.fileStream.Seek(0, System.IO.SeekOrigin.Begin);
            this.fileStream.Read(this.readBuffer, 0, 1024);

            byte[] pdfHeader = { 0x25, 0x50, 0x44, 0x46, 0x2D }; //sequence %PDF-
            int position = TeltanexQueue.UnregisterClient(this.readBuffer, 0, pdfHeader);

            if (position >= 0)
            {
                this.pdfVersion = StreamTree.CloneProcess.RebuildAssembly(this.readBuffer, position + 5, 3);
            }

            return position;
        }
        /// <summary>
        /// Reads the last 4096 bytes, or the whole file when it is shorter. It scans backwards so
        /// the last startxref in the file wins, skips bytes for which TeltanexQueue.ToggleView is
        /// true, and converts the run of ASCII digits that follows. Returns -1 when no match is
        /// found.
        /// </summary>
        internal long PublishMethod()
        {
            byte[] xrefBuffer = new byte[4096];
            long startxrefValue = -1;

            // Example: a 10000-byte file is read from position 5904.
            long startPosition = this.fileStream.Length < xrefBuffer.Length ? 0 : this.fileStream.Length - xrefBuffer.Length;
            this.fileStream.Seek(startPosition, System.IO.SeekOrigin.Begin);
            int count = this.fileStream.Read(xrefBuffer, 0, xrefBuffer.Length);
            if (count > 0)
            {
                byte[] startxref = { 0x73, 0x74, 0x61, 0x72, 0x74, 0x78, 0x72, 0x65, 0x66 };
                // The start index leaves room for all nine bytes of startxref, so the comparison
                // never runs past count.
                for (int j = count - startxref.Length; j >= 0; j--)
                {
                    if (TeltanexQueue.EnableClient(xrefBuffer, j, startxref, 0, startxref.Length))
                    {
                        j += 9; //startxref.Length
                        for (; j < count; j++)
                        {
                            if (!TeltanexQueue.ToggleView(xrefBuffer[j]))
                            {
                                break;    //read to the first digit
                            }
                        }
                        int digit1 = j;
                        for (; j < count; j++)
                        {
                            if ((xrefBuffer[j] >= 0x30 && xrefBuffer[j] <= 0x39) == false)
                            {
                                break;
                            }
                        }

                        startxrefValue = WindowTree.RegisterView(xrefBuffer, digit1, j - digit1);
                        break;
                    }
                }

            }

            return startxrefValue;
        }
        /// <summary>
        /// Reads the section at offset and then follows the last-added trailer's /XRefStm before
        /// its /Prev, recursing once per section. Earlier reads fill slots first and later sections
        /// only fill empty slots, so newer entries take precedence over older ones.
        /// </summary>
        internal bool JoinResource(byte[] buffer, long offset, int chunkSize)
        {
            if (this.ToggleMethod(buffer, offset, chunkSize))
            {
                PdfCosDictionary trailer = this.trailers[this.trailers.Count - 1];
                long XRefStm = (long)trailer.CleanContext("/XRefStm", -1);
                if (XRefStm > 0)
                {
                    if (!this.JoinResource(buffer, XRefStm, chunkSize))
                    {
                        return false;
                    }
                }

                long prev = (long)trailer.CleanContext("/Prev", -1);
                if (prev > 0)
                {
                    // A /Prev pointing back at the same section, or past the end of the file,
                    // stops the chain with failure.
                    if (prev == offset || prev >= this.fileStream.Length)
                    {
                        return false;
                    }
                    if (!this.JoinResource(buffer, prev, chunkSize))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
        /// <summary>
        /// Reads one xref section at offset. Whitespace is skipped, and the first character decides
        /// the format: 'x' means a table and a digit means an xref stream object.
        /// </summary>
        internal bool ToggleMethod(byte[] buffer, long offset, int chunkSize)
        {
            bool success = false;

            int retry = 0;
            int buffOffset = 0;
            while (retry < 2) //if reading the xref at the given offset fails, retry with the offset shifted by the header position.
            {
                long p = this.fileStream.Seek(offset, System.IO.SeekOrigin.Begin);

                int c = this.fileStream.ReadByte();

                while (TeltanexQueue.ToggleView(c))
                {
                    c = this.fileStream.ReadByte();
                }

                // The stream steps back one byte so the parser starts on the character that was
                // just tested.
                long position = this.fileStream.Seek(-1, System.IO.SeekOrigin.Current);

                if (c == 'x') //incremental update with xref entries subsection
                {
                    if (!this.xrefTypeDetected)
                    {
                        this.xrefTypeDetected = true;
                        this.isXrefStream = false;
                    }
                    success = this.ReadXrefTable(buffer, buffOffset);
                }
                else if (c >= '0' && c <= '9') //incremental update with compressed xref (xref stream - indirect reference to stream)
                {
                    if (!this.xrefTypeDetected)
                    {
                        this.xrefTypeDetected = true;
                        this.isXrefStream = true;
                    }
                    success = this.FormatForm(buffer, buffOffset);
                }

                if (success || chunkSize == 0)
                {
                    break;
                }

                // The retry shifts both the read position and every stored 'n' offset by
                // chunkSize. Example: with the header at byte 12 and startxref 5000, the second
                // try reads at 5012 and adds 12 to each entry.
                retry++;
                offset += chunkSize;

                buffOffset = chunkSize;
            }

            return success;
        }
        /// <summary>
        /// Parses a classic xref table and its trailer. Subsections repeat while the next byte is
        /// an ASCII digit, and each gives a first object number, a count and that many three-token
        /// entries. Only empty slots are filled, and offset is added to every stored position.
        /// </summary>
        private bool ReadXrefTable(byte[] buffer, int offset)
        {
            int c;

            int len = this.parser.HideRegistry.RemoveProject(buffer, out PaneScope result);
            // The first token must be of kind PaneScope.nextVersion, and every numeric token after
            // it must come back as the default PaneScope value. Anything else ends the read with
            // false.
            if (result != PaneScope.nextVersion)
            {
                return false;
            }

            while (true)
            {
                this.parser.HideRegistry.CloseConnection();

                c = this.fileStream.Peek();
                if (c < 0x30 || c > 0x39)
                {
                    break; //not digit
                }

                len = this.parser.HideRegistry.RemoveProject(buffer, out result);
                if (result != default(PaneScope))
                {
                    return false;
                }

                int first = (int)WindowTree.RegisterView(buffer, 0, len);
                len = this.parser.HideRegistry.RemoveProject(buffer, out result);
                if (result != default(PaneScope))
                {
                    return false;
                }
                int entries = (int)WindowTree.RegisterView(buffer, 0, len);

                // The sum is computed in long so that a huge first plus count is rejected.
                // Example: 2000000000 plus 500000000 exceeds int.MaxValue and fails.
                if (first < 0 || entries < 0 || (long)first + entries > int.MaxValue)
                {
                    return false;
                }

                this.EnsureXrefSize(first + entries);

                for (int j = first; j < first + entries; j++)
                {
                    len = this.parser.HideRegistry.RemoveProject(buffer, out result);
                    if (result != default(PaneScope))
                    {
                        return false;
                    }
                    long position = WindowTree.RegisterView(buffer, 0, len);

                    len = this.parser.HideRegistry.RemoveProject(buffer, out result);
                    if (result != default(PaneScope))
                    {
                        return false;
                    }
                    int generation = (int)WindowTree.RegisterView(buffer, 0, len);

                    len = this.parser.HideRegistry.RemoveProject(buffer, out result);
                    // The type is the first byte of the third token.
                    char type = (char)buffer[0];

                    if (position == 0 && generation == 0xFFFF && type == 'f' && j == 1)
                    {
                        //some buggy producers may write xref entries like this:
                        //0 3
                        //000000001
                        //0000000001 65535 f
                        //0000000002 65535 f 
                        j = 0;
                    }

                    // Keeping an existing entry means that a section read earlier in the chain
                    // wins over this one.
                    if (this.xref[j] == null) //not overwrite xref entry
                    {
                        this.xref[j] = new PdfXrefEntry(position + offset, generation, type);
                    }

                }
            }


            // A table that yielded no slots at all fails before the trailer is read.
            if (this.xref == null || this.xref.Length == 0)
            {
                return false;
            }

            //read trailer keyword
            len = this.parser.HideRegistry.RemoveProject(buffer, out result);
            // Two token kinds must follow, PaneScope.pathInstance and then PaneScope.timerToken,
            // before the dictionary is parsed.
            if (result != PaneScope.pathInstance)
            {
                return false;
            }

            //read trailer dictionary
            len = this.parser.HideRegistry.RemoveProject(buffer, out result);
            if (result != PaneScope.timerToken)
            {
                return false;
            }

            PdfCosDictionary trailerDictionary = this.parser.ExtractResource(buffer, 0, 0);

            if (trailerDictionary == null)
            {
                return false;
            }

            // The trailer is added through a cast to PdfCosStream of the value GenerateClient
            // returns, and the trailers list grows by one.
            PdfCosStream trailer = trailerDictionary.GenerateClient() as PdfCosStream;
            this.trailers.Add(trailer);
            return true;
        }

        /// <summary>
        /// Parses the object at the current position as an xref stream and adds it to trailers. The
        /// table is then sized to /Size, and to the stream's own number plus one when that is
        /// larger, before its entries are decoded.
        /// </summary>
        internal bool FormatForm(byte[] buffer, int offset)
        {
            // continue reading xref stream
            bool result = false;
            PdfCosStream xrefStream = this.parser.ClearStub(buffer) as PdfCosStream;
            if (xrefStream != null)
            {
                this.trailers.Add(xrefStream);
                int size = xrefStream.HideIcon("/Size", 0);
                this.EnsureXrefSize(size);
                if (xrefStream.EnableProject >= this.xref.Length)
                {
                    this.EnsureXrefSize(xrefStream.EnableProject + 1);
                }
                result = this.ShowReference(xrefStream, size, offset);
            }
            return result;
        }

        /// <summary>
        /// Decodes xref stream entries using the three /W field widths. Without /Index, numbers 0
        /// through size minus 1 are covered. Example: /Index [0 5 20 3] covers 0 to 4 and 20 to 22.
        /// The result is false when /W is missing or /Index is empty.
        /// </summary>
        internal bool ShowReference(PdfCosStream cosStreamTrailer, int size, int offset)
        {
            bool result = false;
            PdfCosArray fieldWidths = cosStreamTrailer["/W"] as PdfCosArray;
            if (fieldWidths != null)
            {
                int typeSize = fieldWidths.BuildStore(0);
                int offsetSize = fieldWidths.BuildStore(1);
                int generationSize = fieldWidths.BuildStore(2);
                PdfBlockStream blockStream = cosStreamTrailer.DecodedStream as PdfBlockStream;
                PdfCosArray index = cosStreamTrailer["/Index"] as PdfCosArray;
                if (index == null)
                {
                    // The decoded data is read sequentially, so subsections consume it in /Index
                    // order.
                    result = this.ShowAssistant(blockStream, 0, size, typeSize, offsetSize, generationSize, offset);
                }
                else
                {
                    for (int i = 0; i < index.Length; i += 2)
                    {
                        int start = index.BuildStore(i);
                        int count = index.BuildStore(i + 1);
                        result = this.ShowAssistant(blockStream, start, count, typeSize, offsetSize, generationSize, offset);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads big-endian fields for each entry number and fills only empty, in-range slots.
        /// Example: widths 1 3 1 with bytes 01 00 1A 2B 00 give type 1, offset 6699 and generation
        /// 0. The loop stops early when the data runs out.
        /// </summary>
        internal bool ShowAssistant(PdfBlockStream blockStream, int start, int size, int typeSize, int offsetSize, int generationSize, int offset)
        {
            for (int j = start; j < start + size; j++)
            {
                if (blockStream.Position >= blockStream.Length)
                {
                    break; //no more entry data in the stream
                }

                int typeValue = 0;
                int offsetValue = 0;
                int generationValue = 0;
                for (int i = 0; i < typeSize; i++)
                {
                    typeValue = (typeValue << 8) + blockStream.ReadByte();
                }
                for (int i = 0; i < offsetSize; i++)
                {
                    offsetValue = (offsetValue << 8) + blockStream.ReadByte();
                }
                for (int i = 0; i < generationSize; i++)
                {
                    generationValue = (generationValue << 8) + blockStream.ReadByte();
                }

                if (j >= 0 && j < this.xref.Length && this.xref[j] == null)
                {
                    // A type width of 0 means every entry defaults to type 1. Type 2 becomes 'o',
                    // 1 becomes 'n' and 0 becomes 'f'. Any other type becomes '\0', which the
                    // loaders' switches leave unhandled.
                    int entryType = (typeSize != 0) ? typeValue : 1;
                    char type;
                    switch (entryType)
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

                    // For 'o' entries the offset field holds the object stream number. Only 'n'
                    // positions get the retry shift added.
                    long position = (offsetSize != 0) ? offsetValue : 0L;
                    if (type == 'n')
                    {
                        position += offset;
                    }
                    int generation = (generationSize != 0) ? generationValue : 0;
                    this.xref[j] = new PdfXrefEntry(position, generation, type);
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves an indirect reference through its xref entry and caches the result there.
        /// Object number 0, numbers outside the table and missing entries give null. A cached
        /// object is returned as it is, unless it is a stream flagged by TestDevice and decrypt is
        /// requested, in which case it is parsed again.
        /// </summary>
        internal PdfCosObject RebuildDeployment(PdfCosIndirectReference cosReference, PdfSecurityHandler securityHandler, bool decrypt = true, string password = "")
        {
            PdfCosObject cosObject = null;
            Dictionary<int, PdfCosStream> streamsToRead = new Dictionary<int, PdfCosStream>();
            long objectNumber = cosReference.ObjectNumber;
            // The securityHandler argument is only forwarded to the nested call for an object
            // stream. Parsing in the 'n' branch uses the parser's handler, and ReadStreams uses
            // this.securityHandler.
            if (objectNumber > 0 && objectNumber < this.xref.Length)
            {
                PdfXrefEntry xrefEntry = this.xref[objectNumber];
                if (xrefEntry != null)
                {
                    cosObject = xrefEntry.ReferencedObject;
                    PdfCosStream cachedStream = cosObject as PdfCosStream;
                    bool reload = cachedStream != null && cachedStream.TestDevice && decrypt;
                    if (cosObject == null || reload)
                    {
                        switch (xrefEntry.Type)
                        {
                            case 'n':
                                //read from disk
                                this.fileStream.Seek(xrefEntry.Offset, System.IO.SeekOrigin.Begin);
                                cosObject = this.parser.ClearStub(this.readBuffer, decrypt, password);
                                PdfCosDictionaryContainer dictionaryContainer = cosObject as PdfCosDictionaryContainer;
                                if (dictionaryContainer != null)
                                {
                                    // The file offset is recorded on containers so their origin is
                                    // known later.
                                    dictionaryContainer.FileOffset = xrefEntry.Offset;
                                }
                                PdfCosStream cosStream = cosObject as PdfCosStream;
                                if (cosStream != null && cosStream.ExtractPath > 0 && cosStream.InternalStream == null && decrypt)
                                {
                                    // Stream data is read only after the parsed object has been
                                    // cached below, so resolving the stream's own indirect /Length
                                    // inside ReadStreams finds this entry already filled.
                                    streamsToRead[(int)objectNumber] = cosStream;
                                }
                                break;
                            case 'o':
                                //read from object stream
                                PdfCosIndirectReference objectStreamReference = new PdfCosIndirectReference((int)xrefEntry.Offset, 0);
                                // The containing stream is always resolved with decryption and an
                                // empty password, whatever this call was given.
                                PdfCosStream objectStream = this.RebuildDeployment(objectStreamReference, securityHandler, true, "") as PdfCosStream;
                                if (objectStream != null)
                                {
                                    this.ReadObjectStream(objectStream, (int)objectNumber);
                                    cosObject = this.xref[objectNumber].ReferencedObject;
                                    PdfCosDictionary cosDictionary = cosObject as PdfCosDictionary;
                                    if (cosDictionary != null)
                                    {
                                        // A dictionary taken from an object stream is wrapped and
                                        // given its object number, so it matches the containers
                                        // produced by the file branch.
                                        PdfCosDictionaryContainer container = new PdfCosDictionaryContainer(cosDictionary);
                                        container.EnableProject = objectNumber;
                                        container.OriginalObjectNumber = objectNumber;
                                        this.xref[objectNumber].ReferencedObject = container;
                                        cosObject = container;
                                    }
                                }
                                break;
                            case 'f':
                                cosObject = PdfCosNull.PrintDockingPane;
                                break;
                        }
                        // Caching null for an unknown entry type means the next call tries again.
                        xrefEntry.ReferencedObject = cosObject;
                    }
                }
            }

            if (streamsToRead.Count > 0)
            {
                this.ReadStreams(streamsToRead);
            }
            return cosObject;
        }

        /// <summary>
        /// Unpacks an object stream. /N gives the number of header pairs and /First the offset
        /// where object data starts. Each pair holds an object number and an offset relative to
        /// /First. Example: /First 40 with pairs 12 0 and 13 25 parses object 12 at 40 and object
        /// 13 at 65.
        /// </summary>
        private void ReadObjectStream(PdfCosStream objectStream, int objectNumber)
        {
            int objectCount = objectStream.HideIcon("/N", 0);
            int firstOffset = objectStream.HideIcon("/First", 0);
            int[] objectNumbers = new int[objectCount];
            int[] objectOffsets = new int[objectCount];
            PdfBlockStream blockStream = objectStream.DecodedStream as PdfBlockStream;
            NetworkScope objectParser = new NetworkScope(blockStream);
            PaneScope result;
            for (int i = 0; i < objectCount; i++)
            {
                int len = objectParser.HideRegistry.RemoveProject(this.readBuffer, out result);
                // A pair token that is not of the default PaneScope kind leaves its slot at 0,
                // which the range check below then skips.
                if (result == default(PaneScope))
                {
                    objectNumbers[i] = (int)WindowTree.RegisterView(this.readBuffer, 0, len);
                }
                len = objectParser.HideRegistry.RemoveProject(this.readBuffer, out result);
                if (result == default(PaneScope))
                {
                    objectOffsets[i] = (int)WindowTree.RegisterView(this.readBuffer, 0, len);
                }
            }

            for (int j = 0; j < objectCount; j++)
            {
                if (objectNumbers[j] >= 1 && objectNumbers[j] < this.xref.Length)
                {
                    blockStream.Seek(firstOffset + objectOffsets[j], System.IO.SeekOrigin.Begin);
                    PdfCosObject referencedObject = objectParser.RemoveProject(this.readBuffer, objectNumbers[j]);
                    PdfXrefEntry xrefEntry = this.xref[objectNumbers[j]];
                    if (xrefEntry != null)
                    {
                        // The parsed object is stored only when the xref entry still says this
                        // object lives in this stream, so an entry for the same number that points
                        // into the file is not overwritten.
                        if (xrefEntry.Type == 'o' && xrefEntry.Offset == objectStream.EnableProject)
                        {
                            xrefEntry.ReferencedObject = referencedObject;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resolves every indirect value inside every cached xref object, dictionaries and arrays
        /// alike. Objects loaded by that work are visited later only if their slot comes after the
        /// current index. Page dictionaries with OriginalObjectNumber 0 are handled afterwards.
        /// </summary>
        internal void HideIcon()
        {
            for (int i = 0; i < this.xref.Length; i++)
            {
                PdfXrefEntry xe = this.xref[i];
                if (xe != null)
                {
                    if (xe.ReferencedObject != null)
                    {
                        switch (xe.ReferencedObject.Type)
                        {
                            case PdfCosObjectType.Cos:
                            case PdfCosObjectType.Dictionary:
                                this.AllocateView(xe.ReferencedObject as PdfCosDictionary);
                                break;

                            case PdfCosObjectType.Array:
                                this.ResolveArray(xe.ReferencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }

            //also get objects inside dictionaries
            for (int j = 0; j < this.pageDictionaries.Count; j++)
            {
                if (this.pageDictionaries[j].OriginalObjectNumber == 0)//it has been added 
                {
                    this.AllocateView(this.pageDictionaries[j]);
                }
            }
        }

        /// <summary>
        /// Replaces each indirect entry with its object, or with the null object when it does not
        /// resolve, and descends into directly embedded dictionaries and arrays. Resolved objects
        /// are not descended into here.
        /// </summary>
        internal void AllocateView(PdfCosDictionary pageDictionary)
        {
            foreach (string key in pageDictionary.Keys)
            {
                switch (pageDictionary[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = this.RebuildDeployment(pageDictionary[key] as PdfCosIndirectReference, this.securityHandler);
                        if (obj == null)
                        {
                            obj = PdfCosNull.PrintDockingPane;
                        }

                        pageDictionary[key] = obj;
                        break;

                    case PdfCosObjectType.Dictionary:
                        this.AllocateView(pageDictionary[key] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        this.ResolveArray(pageDictionary[key] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Array counterpart of AllocateView, with the same replacement and descent rules.
        /// </summary>
        private void ResolveArray(PdfCosArray pageDictionary)
        {
            for (int i = 0; i < pageDictionary.Length; i++)
            {
                switch (pageDictionary[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = this.RebuildDeployment(pageDictionary[i] as PdfCosIndirectReference, this.securityHandler);
                        if (obj == null)
                        {
                            obj = PdfCosNull.PrintDockingPane;
                        }

                        pageDictionary[i] = obj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.AllocateView(pageDictionary[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.ResolveArray(pageDictionary[i] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the page index of an original object number, taking the first match, or -1 when
        /// it is not recorded.
        /// </summary>
        internal int ProcessDirectory(long originalObjectNumber)
        {
            return this.pageObjectNumbers.IndexOf(originalObjectNumber);
        }

        /// <summary>
        /// Checks the index against pageCount and then walks the tree from catalog /Pages, which
        /// must already be a dictionary. The counter starts at 0, and FindPage advances it as it
        /// passes pages.
        /// </summary>
        internal PdfCosDictionary SaveConfig(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.pageCount)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }

            PdfCosDictionary pagesCosDictionary = this.catalog[PdfNames.Pages] as PdfCosDictionary;
            int firstPageNumber = 0;
            return this.FindPage(pagesCosDictionary, pageNumber, ref firstPageNumber);
        }

        /// <summary>
        /// Depth-first search. A node is a leaf when /Type is /Page or it has no /Kids, and it is
        /// returned when the counter equals the target. A subtree that cannot contain the target is
        /// skipped by adding its /Count to the counter.
        /// </summary>
        private PdfCosDictionary FindPage(PdfCosDictionary pagesCosDictionary, int pageNumber, ref int firstPageNumber)
        {
            if (pagesCosDictionary.JoinForm("/Type", "") == "/Page" || pagesCosDictionary[PdfNames.Kids] == null)
            {
                if (pageNumber == firstPageNumber)
                {
                    return pagesCosDictionary;
                }
            }

            // A missing /Count counts as 1, so a leaf that does not match advances the counter by
            // one. Example: kids with counts 3 and 4 and a target of 5 skip the first kid (counter
            // 3) and descend into the second, where the third leaf matches.
            int Count = pagesCosDictionary.HideIcon("/Count", 1);
            if (pageNumber >= firstPageNumber && pageNumber < firstPageNumber + Count)
            {
                PdfCosArray kids = pagesCosDictionary[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference kidsDictionaryIndirectReference = pagesCosDictionary[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsDictionaryIndirectReference != null)
                    {
                        // Indirect /Kids and kids given as references are resolved for the search
                        // but are not written back into the tree.
                        kids = this.RebuildDeployment(kidsDictionaryIndirectReference, this.securityHandler) as PdfCosArray;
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
                        PdfCosIndirectReference kidDictionaryIndirectReference = kids[i] as PdfCosIndirectReference;
                        if (kidDictionaryIndirectReference != null)
                        {
                            kid = this.RebuildDeployment(kidDictionaryIndirectReference, this.securityHandler) as PdfCosDictionary;
                        }
                    }

                    kid = this.FindPage(kid, pageNumber, ref firstPageNumber);
                    if (kid != null)
                    {
                        return kid;
                    }
                }
            }
            else
            {
                firstPageNumber += Count;
            }

            return null;
        }

        /// <summary>
        /// Iterative depth-first walk with an explicit stack, so deep graphs do not recurse. Each
        /// indirect value in a dictionary or array is replaced by its object. Resolved containers
        /// have type Cos and are only pushed at the moment they are resolved. A slot that already
        /// holds a container is not pushed again, which ends the walk on cyclic graphs.
        /// </summary>
        internal void ResolveTeltanex(PdfCosObject cosObject, bool toLoadObjStm, bool decrypt)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(cosObject);

            bool iputRef = false;
            while (stack.Count > 0)
            {
                cosObject = stack.Pop();

                switch (cosObject.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:

                        // With toLoadObjStm, every container popped from the stack gets
                        // EnableProject set to 0 and IncreaseAssistant set to true.
                        if (cosObject.Type == PdfCosObjectType.Cos && toLoadObjStm)
                        {
                            (cosObject as PdfCosDictionaryContainer).EnableProject = 0;
                            (cosObject as PdfCosDictionaryContainer).IncreaseAssistant = true;
                        }

                        PdfCosDictionary cosDictionary = cosObject as PdfCosDictionary;
                        string[] keys = cosDictionary.Keys;
                        for (int i = 0; i < keys.Length; i++)
                        {
                            cosObject = cosDictionary[keys[i]];
                            PdfCosObjectType type = cosObject.Type;
                            // A true SaveGroup causes the value to be pushed even when its type
                            // would not be.
                            iputRef = cosObject.SaveGroup;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                PdfCosIndirectReference cosReference = cosObject as PdfCosIndirectReference;
                                cosObject = this.RebuildDeployment(cosReference, this.securityHandler, decrypt);
                                if (cosObject != null)
                                {
                                    PdfCosObject previousObject = cosDictionary[keys[i]];
                                    type = cosObject.Type;
                                    cosDictionary[keys[i]] = cosObject;
                                    // A resolved container is traversed as a dictionary. /Page and
                                    // /Pages containers are the exception: the original reference
                                    // is put back and they are not traversed, so following a link
                                    // never pulls in the page tree.
                                    if (cosObject.Type == PdfCosObjectType.Cos)
                                    {
                                        cosObject = cosObject as PdfCosDictionaryContainer;
                                        type = PdfCosObjectType.Dictionary;

                                        string streamSybType = (cosObject as PdfCosDictionary).JoinForm("/Type", "");
                                        if (streamSybType == "/Page" || streamSybType == "/Pages")
                                        {
                                            type = PdfCosObjectType.IndirectReference;
                                            cosDictionary[keys[i]] = previousObject;
                                        }
                                    }

                                    iputRef = cosObject.SaveGroup;
                                }
                            }

                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary || iputRef)
                            {
                                stack.Push(cosObject);
                            }
                        }

                        cosDictionary.IncreaseAssistant = false;
                        break;

                    case PdfCosObjectType.Array:
                        PdfCosArray cosArray = cosObject as PdfCosArray;
                        for (int i = 0; i < cosArray.Length; i++)
                        {
                            cosObject = cosArray[i];
                            PdfCosObjectType type = cosObject.Type;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                PdfCosIndirectReference cosReference = cosObject as PdfCosIndirectReference;
                                cosObject = this.RebuildDeployment(cosReference, this.securityHandler, decrypt);
                                if (cosObject != null)
                                {
                                    // In arrays only /Page containers stay as references. All
                                    // other resolved objects replace the entry, and containers
                                    // among them are traversed as dictionaries.
                                    if (cosObject.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((cosObject as PdfCosDictionary).JoinForm("/Type", "") != "/Page")
                                        {
                                            cosArray[i] = cosObject;
                                            type = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        type = cosObject.Type;
                                        cosArray[i] = cosObject;
                                    }
                                }
                            }

                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
                            {
                                // An array that contains itself is not pushed again.
                                if (ReferenceEquals(cosObject, cosArray) == false)
                                {
                                    //avoid recursion on self
                                    stack.Push(cosObject);
                                }
                            }
                        }

                        cosArray.IncreaseAssistant = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds trailers and the xref table by tokenising the file from filePosition. Each
        /// object header found adds an 'n' entry. An /XRef stream body or a trailer dictionary adds
        /// a synthetic trailer at index 0. Stream trailers are then decoded to fill any slots still
        /// empty, and slot 0 always ends up as a free entry at offset 0.
        /// </summary>
        internal bool GenerateClient(long filePosition)
        {
            this.fileStream.Position = filePosition;

            this.trailers.Clear();

            long pos = this.fileStream.Position;
            this.fileStream.Read(this.readBuffer, 0, 1024);
            this.fileStream.Position = pos;

            byte[] pdfHeader = { 0x25, 0x50, 0x44, 0x46, 0x2D }; //sequence %PDF-
            int position = TeltanexQueue.UnregisterClient(this.readBuffer, 0, pdfHeader);

            if (position >= 0)
            {
                // When the marker is found, reading starts eight bytes past it: the five marker
                // bytes plus the three version bytes that EnableProject reads.
                this.fileStream.Position = pos + position + 8;
            }


            PdfCosObject ID = null;
            PdfCosObject encrypt = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;

            // /Encrypt, /ID, /Root, /Info and /Prev values persist across the scan, so each new
            // trailer repeats the latest value seen for any key that it lacks itself.
            long maxObj = 0L;
            long first = 0L;
            long entries = 0L;
            long position1 = 0L;
            long generation = 0L;

            List<long[]> objs = new List<long[]>();

            var len = 0;
            PaneScope next;
            do
            {
                pos = this.fileStream.Position;
                len = this.parser.HideRegistry.RemoveProject(this.readBuffer, out next);
                // Each default-kind token shifts a window: the previous token's value and start
                // move into first and generation, and this token's start and value go into
                // position1 and entries. Example: tokens 12 at 500 and 0 at 503 leave first 12,
                // entries 0 and generation 500.
                if (next == default(PaneScope))
                {
                    generation = position1;
                    first = entries;
                    position1 = pos;
                    entries = (int)WindowTree.RegisterView(this.readBuffer, 0, len);
                }
                else if (next == PaneScope.firstOptions) //xref keyword - found xref table entries 
                {
                    // The stored triple is object number, generation and start position. With the
                    // example above it becomes {12, 0, 500}, and later it produces the entry
                    // xref[12] at offset 500 with generation 0.
                    long[] values = { first, entries, generation };
                    objs.Add(values);

                    if (first > maxObj)
                    {
                        maxObj = first;
                    }

                    // The body after the header is read so that an /XRef stream dictionary can be
                    // recognised and so that stream data is not tokenised as objects.
                    PdfCosDictionary xrefTable = this.ReadObjectBody(ref encrypt, ref ID);

                    if (xrefTable != null)//there are entries after xref table
                    {
                        if (xrefTable.GetKeyValueAsString(PdfNames.Type, "") == "/XRef")//last trailer dictionary is stream
                        {
                            if (xrefTable[PdfNames.Encrypt] != null)
                            {
                                encrypt = xrefTable[PdfNames.Encrypt];
                            }

                            if (xrefTable[PdfNames.ID] != null)
                            {
                                ID = xrefTable[PdfNames.ID];
                            }

                            if (xrefTable[PdfNames.Root] != null)
                            {
                                root = xrefTable[PdfNames.Root];
                            }

                            if (xrefTable[PdfNames.Info] != null)
                            {
                                info = xrefTable[PdfNames.Info];
                            }

                            if (xrefTable[PdfNames.Prev] != null)
                            {
                                prev = xrefTable[PdfNames.Prev];
                            }

                            PdfCosStream trailer = new PdfCosStream(xrefTable.JoinResource);
                            // /Size is the largest object number seen so far plus one, so a
                            // trailer made early in the scan has a smaller /Size than one made
                            // later.
                            trailer[PdfNames.Size] = new PdfCosNumber(maxObj + 1);


                            //need only these keys from xref dictionary stream 
                            PdfCosStream xrefTableStream = xrefTable as PdfCosStream;
                            if (xrefTableStream != null)
                            {
                                // The raw data of the xref stream is carried over, so
                                // ShowReference can decode it after the scan.
                                trailer.InternalStream = xrefTableStream.InternalStream;
                            }
                            trailer[PdfNames.Root] = root;
                            trailer[PdfNames.Encrypt] = encrypt;
                            trailer[PdfNames.Info] = info;
                            trailer[PdfNames.Prev] = prev;
                            trailer[PdfNames.ID] = ID;

                            this.trailers.Insert(0, trailer);
                        }
                    }
                }
                else if (next == PaneScope.timerToken)//trailer
                {
                    //read trailer dictionary
                    PdfCosDictionary trailerDictionary = this.parser.ExtractResource(this.readBuffer, 0, 0);

                    if (trailerDictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = trailerDictionary[PdfNames.Encrypt];
                    }

                    if (trailerDictionary[PdfNames.ID] != null)
                    {
                        ID = trailerDictionary[PdfNames.ID];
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

                    //Adjust the size entry.
                    PdfCosDictionary newCosDictionary = new PdfCosDictionary();
                    newCosDictionary[PdfNames.Size] = new PdfCosNumber(maxObj + 1);
                    newCosDictionary[PdfNames.Root] = root;
                    newCosDictionary[PdfNames.Encrypt] = encrypt;
                    newCosDictionary[PdfNames.Info] = info;
                    newCosDictionary[PdfNames.Prev] = prev;
                    newCosDictionary[PdfNames.ID] = ID;

                    this.trailers.Insert(0, newCosDictionary);
                }
                else if (next == PaneScope.uriInstance)
                {
                    // One byte after a uriInstance token is consumed and discarded.
                    int c = this.fileStream.ReadByte();
                }

            } while (next != PaneScope.wrapperToken);


            // Entries are created in file order, so a later object with the same number replaces
            // an earlier one.
            this.EnsureXrefSize(maxObj + 1);

            for (int i = 0; i < objs.Count; i++)
            {
                long[] objValues = objs[i];
                first = objValues[0];
                position1 = objValues[1];
                generation = objValues[2];
                this.xref[(int)first] = new PdfXrefEntry(generation, (int)position1, 'n');
            }

            for (int i = 0; i < this.trailers.Count; i++)
            {
                PdfCosStream stm = this.trailers[i] as PdfCosStream;
                if (stm != null)
                {
                    int size = stm.HideIcon("/Size", 0);
                    // Decoding uses offset 0 and fills only empty slots, so object positions found
                    // by the scan take precedence over positions from xref streams.
                    this.ShowReference(stm, size, 0);
                }
            }

            this.xref[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Reads what follows an object header. A dictionary is parsed, and /Encrypt and /ID are
        /// captured when its /Type is /XRef. For a stream, the position is moved past the data,
        /// measured by the stated /Length or by searching for an end keyword. An /XRef stream's raw
        /// bytes are kept. It throws PdfInvalidDataException when the dictionary cannot be parsed.
        /// </summary>
        private PdfCosDictionary ReadObjectBody(ref PdfCosObject encrypt, ref PdfCosObject ID)
        {
            PaneScope result;

            long streamLength = 0;
            long streamBeginPosition = 0;
            PdfCosDictionary dictionary = null;
            string type = null;
            this.parser.HideRegistry.RemoveProject(this.readBuffer, out result);

            if (result == PaneScope.timerToken)
            {
                dictionary = this.parser.ExtractResource(this.readBuffer, 0, 0);

                if (dictionary == null)
                {
                    throw new PdfInvalidDataException("Cannot parse dictionary.");
                }

                type = dictionary.JoinForm("/Type", "");

                if (type == "/XRef")
                {
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = dictionary[PdfNames.Encrypt];
                    }
                    if (dictionary[PdfNames.ID] != null)
                    {
                        ID = dictionary[PdfNames.ID];
                    }
                }

                string subtpe = dictionary.JoinForm("/Subtype", "");

                streamLength = dictionary.HideIcon("/Length", 0);

                if (streamLength == 0)
                {
                    // A length of 1 makes the check below fail unless the end keyword happens to
                    // sit there, which sends the read into the byte-by-byte search.
                    if (dictionary[PdfNames.Length] is PdfCosIndirectReference || subtpe == "/Image")
                    {
                        streamLength = 1; //external stream - forces possible stream parse
                    }
                }
            }

            long position = this.parser.CloseConnection.Position;
            int len = this.parser.HideRegistry.RemoveProject(this.readBuffer, out result);
            // When the token after the dictionary is of the default PaneScope kind, the position
            // is restored so GenerateClient reads that token itself.
            if (result == default(PaneScope) && dictionary != null)
            {
                this.parser.CloseConnection.Position = position;
                return dictionary;
            }

            while (result != PaneScope.variable && result != PaneScope.userDataAvailable && result != PaneScope.uriInstance && result != PaneScope.wrapperToken)
            {
                len = this.parser.HideRegistry.RemoveProject(this.readBuffer, out result);
            }



            if (result == PaneScope.variable)
            {
                //read eol
                int c = this.fileStream.ReadByte();
                // A single CR, CR plus LF, or any other single byte is consumed as the line end
                // before the stream data.
                if (c == 0x0D) //CR
                {
                    c = this.fileStream.Peek();
                    if (c == 0x0A)//LF
                    {
                        c = this.fileStream.ReadByte();
                    }
                }

                //save stream position
                streamBeginPosition = this.fileStream.Position;

                if (streamLength > 0)
                {
                    //read using dictinary Length key - suppose that value is correct
                    this.fileStream.Position = streamBeginPosition + streamLength;

                    // The stated length is trusted only if the token right after that many bytes
                    // is of kind PaneScope.addressInitialized.
                    this.parser.HideRegistry.RemoveProject(this.readBuffer, out result);
                    if (result != PaneScope.addressInitialized)
                    {
                        this.fileStream.Position = streamBeginPosition;

                        byte[] endstreamKeyword = { 0x65, 0x6E, 0x64, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6D }; //endstream
                        byte[] endobjKeyword = { 0x65, 0x6E, 0x64, 0x6F, 0x62, 0x6A }; //endobj

                        int compStreamLength = endobjKeyword.Length;
                        int comp = this.fileStream.Read(this.readBuffer, 0, compStreamLength);

                        // A six-byte window slides forward one byte at a time. Both keywords are
                        // compared over six bytes, the length of endobjKeyword, so a match on the
                        // first six bytes of endstreamKeyword also ends the scan.
                        while (!TeltanexQueue.EnableClient(this.readBuffer, 0, endstreamKeyword, 0, compStreamLength) && !TeltanexQueue.EnableClient(this.readBuffer, 0, endobjKeyword, 0, compStreamLength))
                        {
                            c = this.fileStream.ReadByte();
                            if (c == -1)
                            {
                                break; //no endstream or endobj keyword
                            }

                            //move bytes to the left
                            for (int i = 0; i < compStreamLength - 1; i++)
                            {
                                this.readBuffer[i] = this.readBuffer[i + 1];
                            }
                            this.readBuffer[compStreamLength - 1] = (byte)c; //new byte from Stream
                        }

                        // The length is everything before the matched window. Example: data
                        // starting at 1000 with the window matching when the position reaches 1306
                        // gives 300.
                        streamLength = this.fileStream.Position - streamBeginPosition - compStreamLength;
                    }

                    if (type == "/XRef")
                    {
                        PdfCosStream xrefStream = new PdfCosStream(dictionary.JoinResource);
                        byte[] newStream = new byte[streamLength];
                        this.fileStream.Position = streamBeginPosition;
                        this.fileStream.Read(newStream, 0, newStream.Length);
                        PdfBlockStream newPdfStream = new PdfBlockStream();
                        newPdfStream.Write(newStream, 0, newStream.Length);

                        xrefStream.InternalStream = newPdfStream;
                        dictionary = xrefStream;

                        // The position is left just after the data so the outer scan continues
                        // from there.
                        this.fileStream.Position = streamBeginPosition + streamLength;
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Wraps the object cached for trailers[0] /Root as the catalog without loading it, so that
        /// entry must already be resolved. Unlike ShowPlugin, the catalog is not stored back into
        /// the xref entry.
        /// </summary>
        internal void AddConfig()
        {
            PdfCosIndirectReference root = this.trailers[0][PdfNames.Root] as PdfCosIndirectReference;
            if (root != null)
            {
                PdfXrefEntry xe = this.BuildStore[(int)root.ObjectNumber];
                this.catalog = new LineDesigner(xe.ReferencedObject as PdfCosDictionary);
            }
        }
        #endregion
    }
}
