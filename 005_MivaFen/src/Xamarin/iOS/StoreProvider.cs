/*
 * Reads a PDF stream into an object model. It finds the header and the last cross-reference
 * pointer, then builds m_XrefTable from chained xref tables or xref streams; FormatWindow builds
 * it instead from a scan of the whole file. Objects are then resolved on demand through
 * DisconnectView, which parses at an entry's offset or unpacks an object-stream container, and
 * caches the result in the entry. The trailer list, the xref table, the scratch buffer and
 * m_SecurityHandler are shared by every method. Mapping must come first, then the handler and
 * catalog setup, then ViewDrive before any page-tree walk, since those walks read the catalog's
 * Pages entry as a dictionary.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using System.IO;

// ReSharper disable once CheckNamespace
namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Loads document from pdf-file.
    /// </summary>
    internal class StoreProvider
    {
        /// <summary>
        /// The default ImageResolver value. Wherever a tokenizer call reports this keyword, the
        /// class parses the token text in the buffer as a number with ClientContext.LoadDialog, so
        /// the comparison against this constant means "the token was numeric".
        /// </summary>
        private const ImageResolver NumberToken = default(ImageResolver);

        /// <summary>
        /// Wraps the source stream. m_Parser is built over it in the constructor, and methods seek
        /// it just before each m_Parser call so that the parse starts at the intended file offset.
        /// </summary>
        private DomainService m_Reader;
        private Addin m_Parser;
        /// <summary>
        /// Starts null and is set by DetachQueue, SplitLine or SaveTextFile, first to a plain
        /// TeltanexToken and then, when an encryption dictionary exists, to the standard handler.
        /// Every DisconnectView call passes it on, so it must be set before objects are resolved.
        /// </summary>
        private PdfSecurityHandler m_SecurityHandler;
        /// <summary>
        /// Holds the three bytes after the header tag, as read by ReplaceDatabase; it stays null
        /// when no header was found.
        /// </summary>
        private string m_Version;
        /// <summary>
        /// Holds the value returned by CloseView. It is -1 when the tail holds no startxref tag,
        /// and 0 until SaveTextFile runs.
        /// </summary>
        private long m_StartxrefOffset;
        /// <summary>
        /// Becomes true on the first section ReplaceFile recognises and is never reset. The second
        /// flag therefore records the kind of that first, newest section: true for a stream, false
        /// for a plain table.
        /// </summary>
        private bool m_IsXrefTable;
        private bool m_IsXrefStream;
        /// <summary>
        /// Trailer dictionaries, one per cross-reference section. ParseXrefTable and HideActivity
        /// append them in chain order, so index 0 is the section startxref points at. FormatWindow
        /// instead inserts each later trailer at index 0. Root, Info and the encryption entry are
        /// always read from element 0.
        /// </summary>
        private List<PdfCosDictionary> m_CosObjects;
        /// <summary>
        /// The catalog wrapper, set by BatchBuildReference or PrintToolbox. Most catalog and page
        /// methods index it without a null check, so one of those two must have run.
        /// </summary>
        private EmulatorContext m_PdfRoot;
        private PdfCosDictionary m_OptionalContentPropertiesDictionary;
        private PdfCosDictionary m_CatalogAcroForm;
        private PdfCosDictionaryContainer m_InfoDictionary;
        /// <summary>
        /// Indexed by object number. It is null until the first EnsureXrefTableSize call and only
        /// ever grows. For type 'n' entries Offset is a file position; for 'o' it is the object
        /// number of the containing object stream; 'f' marks a free entry. ReferencedObject caches
        /// the parsed object.
        /// </summary>
        private PdfXrefEntry[] m_XrefTable;
        /// <summary>
        /// Leaf page nodes in tree order. BuildSymbol fills it after OpenView clears it, and
        /// FindParentPageTreeAttributs also adds to it. DisconnectDialog uses it as a cache keyed
        /// by page index.
        /// </summary>
        private List<PdfCosDictionaryContainer> m_PageCosDictionaries;
        /// <summary>
        /// Original object numbers of leaf pages, in the same order as the page walk. No method
        /// here clears it, so every BuildSymbol or CollectPageObjectNumbers walk appends to what is
        /// already there.
        /// </summary>
        private List<long> m_PageObjectNumbers;
        /// <summary>
        /// Upper bound for every page index check. ViewDrive sets it from the page-tree root, or a
        /// caller sets it through SortDisk.
        /// </summary>
        private int m_PageCount;
        /// <summary>
        /// Scratch buffer of 5 × 1024 × 1024 bytes, shared by the header search, token reads and
        /// object parses. Its contents hold only until the next parse call, and nested
        /// DisconnectView calls make such calls too.
        /// </summary>
        private byte[] m_Buffer1 = new byte[5242880];
        /// <summary>
        /// Cross-reference offsets already entered during one chain walk. SaveTextFile clears it
        /// before each walk so that QuoteDeployment can detect a chain that loops back on itself.
        /// </summary>
        private HashSet<long> m_VisitedXrefOffsets = new HashSet<long>();

        /// <summary>
        /// Only wires up the reader, parser and empty lists. The xref table stays null until
        /// SaveTextFile or FormatWindow sizes it, so nothing that indexes m_XrefTable may run
        /// before one of them.
        /// </summary>
        internal StoreProvider(Stream pdfDocumentStream)
        {
            m_Reader = new DomainService(pdfDocumentStream);
            m_Parser = new Addin(m_Reader);
            m_CosObjects = new List<PdfCosDictionary>();
            m_PageCosDictionaries = new List<PdfCosDictionaryContainer>();
            m_PageObjectNumbers = new List<long>();
        }
        /// <summary>
        /// Builds the decryption handler from the newest trailer's encryption entry and hands it to
        /// the parser. It throws when no trailer was collected, and it needs a mapped xref table to
        /// resolve a referenced entry.
        /// </summary>
        internal void DetachQueue(string userPassword)
        {
            if (m_CosObjects.Count == 0)
            {
                throw new PdfInvalidDataException(PaneToken.SplitClient(486032));
            }

            PdfCosDictionary encryptObject = null;

            // The encryption dictionary has to be read before the real handler can exist, so it is
            // resolved with a fresh TeltanexToken as the handler.
            m_SecurityHandler = new TeltanexToken();

            // The entry is accepted either as an indirect reference, which is resolved through the
            // table, or as a direct dictionary in the trailer.
            PdfCosIndirectReference encryptionReference = m_CosObjects[0][PaneToken.SplitClient(453022)] as PdfCosIndirectReference;
            if (encryptionReference != null)
            {
                encryptObject = DisconnectView(encryptionReference, m_SecurityHandler) as PdfCosDictionary;
            }
            else
            {
                encryptObject = m_CosObjects[0][PaneToken.SplitClient(453022)] as PdfCosDictionary;
            }

            if (encryptObject != null)
            {
                // Resolves every reference nested inside the encryption dictionary, so the handler
                // factory sees direct values. deref is false, so object numbers are kept.
                InsertIcon(encryptObject, false, true);

                PdfCosArray idObject = m_CosObjects[0][PaneToken.SplitClient(26399)] as PdfCosArray;
                byte[] documentIdBinaryValue = null;

                if (idObject != null)
                {
                    // The first element's bytes are used only when the array has at least two
                    // elements. A one-element or missing array leaves documentIdBinaryValue null
                    // for the handler factory.
                    if (idObject.Length > 1)
                    {
                        documentIdBinaryValue = ((idObject[0] as PdfCosString).BinaryValue);
                    }
                }

                m_SecurityHandler = PdfStandardSecurityHandler.ReplaceClient(encryptObject, documentIdBinaryValue, userPassword);
                // Giving the handler to the parser lets later parser calls use it as well as the
                // handler passed through DisconnectView. Without an encryption entry the handler
                // stays a TeltanexToken and the parser is left unchanged.
                m_Parser.DisposeDialog = m_SecurityHandler;
            }
        }

        /// <summary>
        /// Checks a password against permission data. It returns true when the newest trailer's
        /// entry is absent or a direct dictionary, when it does not resolve to a container, or when
        /// permissions is neither 1 nor 2. Unlike DetachQueue it does not give the handler to the
        /// parser. It reads m_CosObjects[0] without checking the count.
        /// </summary>
        internal bool SplitLine(string userPassword, int permissions)
        {
            bool result = true;
            m_SecurityHandler = new TeltanexToken();

            PdfCosIndirectReference encryptionReference = m_CosObjects[0][PaneToken.SplitClient(453022)] as PdfCosIndirectReference;
            if (encryptionReference != null)
            {
                PdfCosDictionaryContainer encryptObject = DisconnectView(encryptionReference, m_SecurityHandler) as PdfCosDictionaryContainer;
                if (encryptObject != null)
                {
                    InsertIcon(encryptObject, false, true);

                    PdfCosArray idObject = m_CosObjects[0][PaneToken.SplitClient(26399)] as PdfCosArray;
                    byte[] documentIdBinaryValue = null;

                    if (idObject != null)
                    {
                        if (idObject.Length > 1)
                        {
                            documentIdBinaryValue = ((idObject[0] as PdfCosString).BinaryValue);
                        }
                    }

                    byte[] ownerKey, userKey, ownerEncryptionKey, userEncryptionKey, encryptPermissionsCache;
                    
                    // ReplaceWindow builds the handler and also returns five key arrays. Only
                    // ownerKey and userKey are used here, by the permission check chosen below.
                    m_SecurityHandler = PdfStandardSecurityHandler.ReplaceWindow(encryptObject, documentIdBinaryValue, userPassword, out ownerKey, out userKey, out ownerEncryptionKey, out userEncryptionKey, out encryptPermissionsCache);

                    switch (permissions)
                    {
                        // permissions 1 asks ShowResource and 2 asks RemoveNetwork to compare the
                        // two keys. Any other value leaves result at its initial true.
                        case 1:
                            
                            result = (m_SecurityHandler as PdfStandardSecurityHandler).ShowResource(ownerKey, userKey);
                            break;

                        case 2:

                            result = (m_SecurityHandler as PdfStandardSecurityHandler).RemoveNetwork(ownerKey, userKey);
                            break;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Resolves the newest trailer's Root reference into the catalog. It throws when the entry
        /// is not a reference or does not resolve to a container.
        /// </summary>
        internal void BatchBuildReference()
        {
            PdfCosIndirectReference catalogReference = m_CosObjects[0][PdfNames.Root] as PdfCosIndirectReference;
            if (catalogReference == null)
            {
                throw new PdfInvalidDataException(PaneToken.SplitClient(486125));
            }

            PdfCosDictionaryContainer root = DisconnectView(catalogReference, m_SecurityHandler) as PdfCosDictionaryContainer;
            if (root == null)
            {
                throw new PdfInvalidDataException(PaneToken.SplitClient(486202));
            }

            // The wrapper keeps the object number, original number and file offset of the parsed
            // catalog, so it is still identified as that object.
            m_PdfRoot = new EmulatorContext(root);
            m_PdfRoot.CloseView = root.CloseView;
            m_PdfRoot.OriginalObjectNumber = root.CloseView;
            m_PdfRoot.FileOffset = root.FileOffset;

            // Putting the wrapper into the table cache makes every later DisconnectView of the
            // catalog's object number return m_PdfRoot itself. Edits through references and
            // through the field then reach one object. root.CloseView must lie inside the table.
            m_XrefTable[root.CloseView].ReferencedObject = m_PdfRoot;
        }


        /// <summary>
        /// Resolves the optional-content dictionary, its D entry and D's ON, OFF and Locked arrays.
        /// Each resolved D and array is written back over its reference. The outer dictionary is
        /// kept only in m_OptionalContentPropertiesDictionary, not written into the catalog.
        /// Missing pieces just stop the descent, with no exception.
        /// </summary>
        internal void EnableAction()
        {
            //if there is OCProperties in catalog test it
            m_OptionalContentPropertiesDictionary = m_PdfRoot[PdfNames.OCProperties] as PdfCosDictionary;
            if (m_OptionalContentPropertiesDictionary == null)
            {
                PdfCosIndirectReference optionalContentReference = m_PdfRoot[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (optionalContentReference != null)
                {
                    m_OptionalContentPropertiesDictionary = DisconnectView(optionalContentReference, m_SecurityHandler) as PdfCosDictionary;
                }
            }
            if (m_OptionalContentPropertiesDictionary != null)
            {
                // D may be direct or referenced. A resolved D replaces the reference, so later
                // readers of the dictionary find a direct object.
                PdfCosDictionary d = m_OptionalContentPropertiesDictionary[PdfNames.D] as PdfCosDictionary;
                if (d == null)
                {
                    PdfCosIndirectReference dReference = m_OptionalContentPropertiesDictionary[PdfNames.D] as PdfCosIndirectReference;
                    if (dReference != null)
                    {
                        d = DisconnectView(dReference, m_SecurityHandler, true) as PdfCosDictionary;
                        if (d != null)
                        {
                            m_OptionalContentPropertiesDictionary[PdfNames.D] = d;
                        }
                    }
                }
                if (d != null)
                {
                    // The same direct-or-reference pattern repeats for the three arrays. Each
                    // array is written back only when it resolves to a PdfCosArray, so any other
                    // result leaves the reference as it was.
                    PdfCosArray onArray = d[PdfNames.ON] as PdfCosArray;

                    if (onArray == null)
                    {
                        PdfCosIndirectReference onReference = d[PdfNames.ON] as PdfCosIndirectReference;
                        if (onReference != null)
                        {
                            onArray = DisconnectView(onReference, m_SecurityHandler, true) as PdfCosArray;
                            if (onArray != null)
                            {
                                d[PdfNames.ON] = onArray;
                            }
                        }
                    }
                    PdfCosArray offArray = d[PdfNames.OFF] as PdfCosArray;

                    if (offArray == null)
                    {
                        PdfCosIndirectReference offReference = d[PdfNames.OFF] as PdfCosIndirectReference;
                        if (offReference != null)
                        {
                            offArray = DisconnectView(offReference, m_SecurityHandler, true) as PdfCosArray;
                            if (offArray != null)
                            {
                                d[PdfNames.OFF] = offArray;
                            }
                        }
                    }

                    PdfCosArray lockArray = d[PdfNames.Locked] as PdfCosArray;

                    if (lockArray == null)
                    {
                        PdfCosIndirectReference lockReference = d[PdfNames.Locked] as PdfCosIndirectReference;
                        if (lockReference != null)
                        {
                            lockArray = DisconnectView(lockReference, m_SecurityHandler, true) as PdfCosArray;
                            if (lockArray != null)
                            {
                                d[PdfNames.Locked] = lockArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the AcroForm dictionary, its DR dictionary and DR's Font dictionary, then fully
        /// resolves the fonts through InsertIcon without dereferencing containers. DR and Font are
        /// written back; AcroForm is kept only in m_CatalogAcroForm.
        /// </summary>
        internal void EditVector()
        {
            //if there is acroform in catalog test it.
            m_CatalogAcroForm = m_PdfRoot[PdfNames.AcroForm] as PdfCosDictionary;
            if (m_CatalogAcroForm == null)
            {
                PdfCosIndirectReference acroformReference = m_PdfRoot[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroformReference != null)
                {
                    m_CatalogAcroForm = DisconnectView(acroformReference, m_SecurityHandler) as PdfCosDictionary;
                }
            }
            if (m_CatalogAcroForm != null)
            {
                PdfCosDictionary dr = m_CatalogAcroForm[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    PdfCosIndirectReference drReference = m_CatalogAcroForm[PdfNames.DR] as PdfCosIndirectReference;
                    if (drReference != null)
                    {
                        dr = DisconnectView(drReference, m_SecurityHandler, true) as PdfCosDictionary;
                        if (dr != null)
                        {
                            m_CatalogAcroForm[PdfNames.DR] = dr;
                        }
                    }
                }
                if (dr != null)
                {
                    PdfCosDictionary fonts = dr[PdfNames.Font] as PdfCosDictionary;
                    if (fonts == null)
                    {
                        PdfCosIndirectReference fontReference = dr[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontReference != null)
                        {
                            fonts = DisconnectView(fontReference, m_SecurityHandler, true) as PdfCosDictionary;
                            if (fonts != null)
                            {
                                dr[PdfNames.Font] = fonts;
                            }
                        }
                    }
                    if (fonts != null)
                    {
                        InsertIcon(fonts, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets m_InfoDictionary only when the newest trailer's Info entry is a reference. A direct
        /// value or a non-container result leaves the field null.
        /// </summary>
        internal void ShowBitmap()
        {
            PdfCosIndirectReference infoReference = m_CosObjects[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoReference != null)
            {
                m_InfoDictionary = DisconnectView(infoReference, m_SecurityHandler) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Needs ViewDrive to have stored Pages as a dictionary; otherwise pageTree is null and the
        /// first walk fails. FindParentPageTreeAttributs sets Parent links first. It may also
        /// append pages, so the list is cleared before BuildSymbol refills it in tree order.
        /// m_PageObjectNumbers is not cleared here.
        /// </summary>
        internal void OpenView()
        {
            PdfCosDictionary pageTree = m_PdfRoot[PdfNames.Pages] as PdfCosDictionary;
            FindParentPageTreeAttributs(pageTree);
            m_PageCosDictionaries.Clear();
            BuildSymbol(pageTree);
        }


        /// <summary>
        /// Resolves the page-tree root and writes it into the catalog in place of the reference. It
        /// also makes the root's count direct and sets m_PageCount. It throws when Pages is not a
        /// reference, or does not resolve to a Dictionary or Cos object.
        /// </summary>
        internal PdfCosDictionary ViewDrive()
        {
            PdfCosIndirectReference rootPagesReference = m_PdfRoot[PdfNames.Pages] as PdfCosIndirectReference;
            if (rootPagesReference == null)
            {
                throw new PdfInvalidDataException(PaneToken.SplitClient(486273));
            }

            PdfCosDictionaryContainer rootPages = null;
            PdfCosObject rootPagesObject = DisconnectView(rootPagesReference, m_SecurityHandler);
            if (rootPagesObject == null || rootPagesObject.Type != PdfCosObjectType.Dictionary && rootPagesObject.Type != PdfCosObjectType.Cos)
            {
                throw new PdfInvalidDataException(PaneToken.SplitClient(486360));
            }

            // A plain dictionary is wrapped in a container carrying the reference's object number,
            // because later code casts page-tree nodes to PdfCosDictionaryContainer and reads
            // OriginalObjectNumber.
            if (rootPagesObject.Type == PdfCosObjectType.Dictionary)
            {
                rootPages = new PdfCosDictionaryContainer(rootPagesObject as PdfCosDictionary);
                rootPages.CloseView = rootPagesReference.ObjectNumber;
                rootPages.OriginalObjectNumber = rootPagesReference.ObjectNumber;
            }
            else
            {
                rootPages = rootPagesObject as PdfCosDictionaryContainer;
            }

            // After this write, m_PdfRoot[PdfNames.Pages] is a dictionary. OpenView,
            // RebuildSelection, CopyToolbox and ConnectAssembly all depend on that.
            m_PdfRoot[PdfNames.Pages] = rootPages;

            if (rootPages[PdfNames.Count] != null)
            {
                if (rootPages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    // A referenced Count is resolved and stored, so the count read below works on
                    // a number.
                    PdfCosObject count = DisconnectView(rootPages[PdfNames.Count] as PdfCosIndirectReference, m_SecurityHandler);
                    rootPages[PdfNames.Count] = count;
                }
            }

            // Read with the same key and a default of 0. A root with no count yields 0 pages, and
            // every later page index check then throws.
            m_PageCount = rootPages.TestBookmark(PaneToken.SplitClient(14248), 0);

            return rootPages; //top of pages tree
        }

        /// <summary>
        /// Links Parent entries in the page tree and collects pages. A node counts as an
        /// intermediate node when its Kids length differs from its count. With equal lengths the
        /// kids are taken as the pages themselves.
        /// </summary>
        private void FindParentPageTreeAttributs(PdfCosDictionary node)
        {
            // The marker entry is set for the duration of the visit, so a node reached again
            // through a cyclic Kids graph returns at once instead of recursing without end.
            if (node[PaneToken.SplitClient(486433)] != null)
            {
                return;
            }

            node[PaneToken.SplitClient(486433)] = PdfCosNull.AllocatePane;

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference reference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kids = DisconnectView(reference, m_SecurityHandler) as PdfCosArray;
                }
            }

            // Read with the same key ViewDrive uses for the page count, defaulting to 0.
            int count = node.TestBookmark(PaneToken.SplitClient(14248), 0);

            if (kids != null)
            {
                // Example: count 10 with 2 kids takes this branch and recurses into both kids.
                // Count 3 with 3 kids takes the else branch and records each kid as a page.
                if (kids.Length != count)
                {
                    //dereference created dictionaries

                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            // Each resolved kid replaces its reference in the array. Parent is set
                            // to the node object itself rather than a reference, which the
                            // dictionary walks in ValidateAndPropgateProperty and InheritResources
                            // follow.
                            PdfCosDictionary page = DisconnectView(reference, m_SecurityHandler) as PdfCosDictionary;
                            if (page != null)
                            {
                                page[PdfNames.Parent] = node;
                                kids[i] = page;
                                FindParentPageTreeAttributs(page);
                            }
                        }
                    }

                    kids.ConnectAssistant = false;
                }
                else //page objects
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        // In this branch, kids that are still references are skipped. Only direct
                        // dictionaries get a Parent link and a container in m_PageCosDictionaries.
                        PdfCosDictionary page = kids[i] as PdfCosDictionary;
                        if (page != null)
                        {
                            page[PdfNames.Parent] = node;
                            PdfCosDictionaryContainer CosDictionaryContainer = page as PdfCosDictionaryContainer;
                            if (CosDictionaryContainer == null)
                            {
                                CosDictionaryContainer = new PdfCosDictionaryContainer(page);
                            }
                            m_PageCosDictionaries.Add(CosDictionaryContainer);
                        }
                    }
                }
            }

            node.InsertIcon(PaneToken.SplitClient(486433));

            node.ConnectAssistant = false;
        }

        /// <summary>
        /// The main page-tree walk. It resolves Kids and Parent in place, removes kids that cannot
        /// be resolved while repairing the counts above them, and records each leaf as a container
        /// and its original object number, in tree order.
        /// </summary>
        internal void BuildSymbol(PdfCosDictionary node)
        {
            if (node[PaneToken.SplitClient(486433)] != null)
            {
                return;
            }

            bool dirty = false;

            node[PaneToken.SplitClient(486433)] = PdfCosNull.AllocatePane;

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference reference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kids = DisconnectView(reference, m_SecurityHandler) as PdfCosArray;
                }
            }

            //deref just in case
            PdfCosIndirectReference parent = node[PdfNames.Parent] as PdfCosIndirectReference;

            // Parent is replaced by the resolved object, so the count repair below and the upward
            // walks in other methods find a dictionary instead of a reference.
            if (parent != null)
            {
                node[PdfNames.Parent] = DisconnectView(parent, m_SecurityHandler);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary page = kids[i] as PdfCosDictionary;
                    if (page == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            page = DisconnectView(reference, m_SecurityHandler) as PdfCosDictionary;
                        }
                    }
                    if (page != null)
                    {
                        // A resolved kid replaces its reference before recursing, so the array
                        // ends up holding direct dictionaries.
                        kids[i] = page;
                        BuildSymbol(page);
                    }
                    else
                    {
                        // The dead kid is removed and i is stepped back, so the element that
                        // shifts into slot i is not skipped.
                        kids.RemoveAt(i);
                        i--;

                        //fix down stream count values
                        PdfCosDictionary cur = node;
                        PdfCosDictionary parentNode = node;
                        do
                        {
                            int curCount = cur.TestBookmark(PdfNames.Count, 0);
                            if (curCount != 0)
                            {
                                curCount--;
                                cur[PdfNames.Count] = new PdfCosNumber(curCount);
                            }

                            parentNode = cur[PdfNames.Parent] as PdfCosDictionary;
                            if (parentNode == null)
                            {
                                PdfCosIndirectReference parentReference = cur[PdfNames.Parent] as PdfCosIndirectReference;
                                if (parentReference != null)
                                {
                                    parentNode = DisconnectView(parentReference, m_SecurityHandler) as PdfCosDictionary;
                                }
                            }
                            cur = parentNode;
                        } while (cur != null);
                    }
                }
                kids.ConnectAssistant = false;
            }
            else //page objects
            {
                // A node without Kids is a leaf. A leaf that is still a plain dictionary is
                // wrapped in a new container.
                PdfCosDictionaryContainer pageCosDictionary = node as PdfCosDictionaryContainer;

                if (pageCosDictionary == null)//if it is null then new page was added to pages tree.
                {
                    pageCosDictionary = new PdfCosDictionaryContainer(node);

                    // When the parent is a container whose Kids array holds this exact node, the
                    // wrapper replaces it there and dirty is set. A parent that is not a
                    // container, or does not hold the node, leaves the array unchanged.
                    if (pageCosDictionary[PdfNames.Parent] is PdfCosDictionaryContainer)
                    {
                        PdfCosDictionaryContainer parentCosDictionary = pageCosDictionary[PdfNames.Parent] as PdfCosDictionaryContainer;
                        if (parentCosDictionary != null)
                        {
                            PdfCosArray parentKids = parentCosDictionary[PdfNames.Kids] as PdfCosArray;
                            if (parentKids != null)
                            {
                                int index = parentKids.IndexOf(node);
                                if (index != -1)
                                {
                                    parentKids[index] = pageCosDictionary;
                                    pageCosDictionary.InsertIcon(PaneToken.SplitClient(486433));
                                    dirty = true;
                                }
                            }
                        }
                    }
                }

                // The leaf is always added. Its original object number is recorded at the same
                // position, so BatchBuildMenuItem can map an object number back to a page index.
                m_PageCosDictionaries.Add(pageCosDictionary);

                if (pageCosDictionary != null)
                {
                    m_PageObjectNumbers.Add(pageCosDictionary.OriginalObjectNumber);
                }
            }

            node.InsertIcon(PaneToken.SplitClient(486433));
            // Ends true only for a leaf that was wrapped and swapped into its parent's Kids; every
            // other node ends false.
            node.ConnectAssistant = dirty;
        }
        /// <summary>
        /// Appends page object numbers from a fresh walk of the catalog's page tree. The list is
        /// not cleared first, so earlier numbers stay ahead of the new ones.
        /// </summary>
        internal void RebuildSelection()
        {
            PdfCosDictionary pageTree = m_PdfRoot[PdfNames.Pages] as PdfCosDictionary;
            CollectPageObjectNumbers(pageTree);
        }

        /// <summary>
        /// The same walk as BuildSymbol without count repair: kids that cannot be resolved stay in
        /// the array. A leaf must already be a container (BuildSymbol wraps leaves), since its
        /// OriginalObjectNumber is read through a cast.
        /// </summary>
        private void CollectPageObjectNumbers(PdfCosDictionary node)
        {
            if (node[PaneToken.SplitClient(486433)] != null)
            {
                return;
            }
            node[PaneToken.SplitClient(486433)] = PdfCosNull.AllocatePane;

            PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference reference = node[PdfNames.Kids] as PdfCosIndirectReference;
                if (reference != null)
                {
                    kids = DisconnectView(reference, m_SecurityHandler) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary page = kids[i] as PdfCosDictionary;
                    if (page == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            page = DisconnectView(reference, m_SecurityHandler) as PdfCosDictionary;
                        }
                    }
                    if (page != null)
                    {
                        kids[i] = page;
                        CollectPageObjectNumbers(page);
                    }
                }
                kids.ConnectAssistant = false;
            }
            else //page objects
            {
                m_PageObjectNumbers.Add((node as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            node.InsertIcon(PaneToken.SplitClient(486433));
            node.ConnectAssistant = false;
        }

        /// <summary>
        /// Eagerly loads every entry not yet cached. Plain objects are parsed at their offsets;
        /// object-stream members are filled from their containers; free entries become PdfCosNull.
        /// </summary>
        internal void DisableTreeNode()
        {
            for (int i = 0; i < m_XrefTable.Length; i++)
            {
                if (m_XrefTable[i] != null)
                {
                    if (m_XrefTable[i].ReferencedObject == null)
                    {
                        switch (m_XrefTable[i].Type)
                        {
                            case 'n':
                                m_Reader.Seek(m_XrefTable[i].Offset, SeekOrigin.Begin);

                                // The parse reads from the position just sought. Stream
                                // dictionaries come back as PdfCosStream with their data not yet
                                // loaded.
                                m_XrefTable[i].ReferencedObject = m_Parser.EnableForm(m_Buffer1, true, "");

                                PdfCosStream cosStream = m_XrefTable[i].ReferencedObject as PdfCosStream;

                                if (cosStream != null)
                                {
                                    // Data is read here only for streams with a positive data
                                    // offset, no data yet and a referenced Length. A direct Length
                                    // leaves the stream's data unloaded by this method.
                                    if (cosStream.EditToolbar > 0 && cosStream.InternalStream == null)
                                    {
                                        PdfCosIndirectReference lengthReference = cosStream[PdfNames.Length] as PdfCosIndirectReference;
                                        if (lengthReference != null)
                                        {
                                            PdfCosNumber length = DisconnectView(lengthReference, m_SecurityHandler) as PdfCosNumber;
                                            if (length == null)
                                            {
                                                // When Length cannot be resolved to a number, the
                                                // width times height times 3 is used. Example: 100 ×
                                                // 50 gives 15000 bytes. A missing width or height
                                                // gives 0.
                                                int imageWidth = cosStream.TestBookmark(PdfNames.Width, 0);
                                                int imageHeight = cosStream.TestBookmark(PdfNames.Height, 0);
                                                length = new PdfCosNumber(imageWidth * imageHeight * 3);//dummy approximation  
                                            }
                                            if (length != null)
                                            {
                                                // Seeks to the stream's data start. NavigateNode
                                                // then reads streamLength bytes, passing CloseView
                                                // as the object number and SequenceNumber as the
                                                // generation, together with the handler.
                                                long endPosition = m_Reader.Seek(cosStream.EditToolbar, SeekOrigin.Begin);

                                                int streamLength = (int)length.Value;

                                                cosStream.InternalStream = m_Parser.NavigateNode(streamLength, (int) (cosStream.CloseView), (int) (cosStream.SequenceNumber), m_SecurityHandler, m_Buffer1);
                                            }
                                        }
                                    }
                                }

                                break;
                            case 'o':

                                // For an 'o' entry Offset holds the container's object number, so
                                // a generation-0 reference to it is built and resolved.
                                // LoadObjectStreamObjects then fills this entry and its siblings.
                                // If the container cannot be resolved, the entry stays unloaded.
                                PdfCosIndirectReference containerReference = new PdfCosIndirectReference((int)m_XrefTable[i].Offset, 0);
                                PdfCosStream cosObjectStremContainer = DisconnectView(containerReference, m_SecurityHandler) as PdfCosStream;
                                if (cosObjectStremContainer == null)
                                {
                                    continue;
                                }

                                LoadObjectStreamObjects(cosObjectStremContainer, i);
                                break;

                            case 'f':

                                // Free entries get PdfCosNull, so later passes treat them as
                                // loaded.
                                m_XrefTable[i].ReferencedObject = PdfCosNull.AllocatePane;
                                continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads all unloaded entries. It parses plain objects, loads object-stream containers and
        /// their members at once, and defers the data of plain streams to LoadDirectStreams. Those
        /// reads are sized by the gap to the next object, so they must happen after the offsets are
        /// all known.
        /// </summary>
        internal void ExtractDockingPane()
        {
            //Locate cosobject streamms and temp store them because the streams in object containers
            //should preempt streams loaded from file later xrefs all ready
            Dictionary<int, PdfCosStream> cosObjectStreams = new Dictionary<int, PdfCosStream>();

            for (int i = 0; i < m_XrefTable.Length; i++)
            {
                if (m_XrefTable[i] == null)
                {
                    continue;
                }
                if (m_XrefTable[i].ReferencedObject != null)
                {
                    continue;
                }

                switch (m_XrefTable[i].Type)
                {
                    case 'n':
                        m_Reader.Seek(m_XrefTable[i].Offset, SeekOrigin.Begin);

                        m_XrefTable[i].ReferencedObject = m_Parser.EnableForm(m_Buffer1, true, "");

                        PdfCosStream cosStream = m_XrefTable[i].ReferencedObject as PdfCosStream;

                        if (cosStream == null)
                        {
                            continue;
                        }

                        // A stream with no positive data offset has nothing to read, and one whose
                        // data is already non-empty is skipped, so only unloaded streams get
                        // queued.
                        if (cosStream.EditToolbar <= 0)
                        {
                            continue;
                        }

                        if (cosStream.InternalStream != null)
                        {
                            if (cosStream.InternalStream.Length != 0)//already loaded via object stream container.
                            {
                                continue;
                            }
                        }

                        // Queued by xref index, which LoadDirectStreams uses to find the stream's
                        // file offset.
                        cosObjectStreams[i] = cosStream;

                        break;

                    case 'o':

                        PdfCosIndirectReference containerReference1 = new PdfCosIndirectReference((int)m_XrefTable[i].Offset, 0);

                        PdfCosStream cosObjectStremContainer = DisconnectView(containerReference1, m_SecurityHandler) as PdfCosStream;
                        if (cosObjectStremContainer == null)
                        {
                            continue;
                        }
                        // A container without data is loaded here when its Length reference
                        // resolves to a number. It is then removed from the pending set, since it
                        // may have been queued as an 'n' entry earlier in this loop, and
                        // LoadDirectStreams would otherwise read it again over this data.
                        if (cosObjectStremContainer.InternalStream == null)
                        {
                            PdfCosIndirectReference lengthReference1 = cosObjectStremContainer[PdfNames.Length] as PdfCosIndirectReference;

                            if (lengthReference1 != null)
                            {
                                PdfCosNumber length = DisconnectView(lengthReference1, m_SecurityHandler) as PdfCosNumber;
                                if (length != null)
                                {
                                    m_Reader.Seek(cosObjectStremContainer.EditToolbar, SeekOrigin.Begin);

                                    int streamLength = (int)length.Value;

                                    cosObjectStremContainer.InternalStream = m_Parser.NavigateNode(streamLength, (int) (cosObjectStremContainer.CloseView), (int) (cosObjectStremContainer.SequenceNumber), m_SecurityHandler, m_Buffer1);

                                    cosObjectStreams.Remove((int)(cosObjectStremContainer.OriginalObjectNumber));
                                }
                            }
                        }
                        // A container whose data is still missing is skipped, and its member
                        // objects stay unloaded.
                        if (cosObjectStremContainer.InternalStream == null)
                        {
                            continue;
                        }
                        LoadObjectStreamObjects(cosObjectStremContainer, i);
                        break;

                    case 'f':

                        m_XrefTable[i].ReferencedObject = PdfCosNull.AllocatePane;
                        continue;
                }
            }

            if (cosObjectStreams.Count > 0)
            {
                // The deferred plain streams are loaded together, because each read may need the
                // offset of the following object.
                LoadDirectStreams(cosObjectStreams);
            }
        }

        /// <summary>
        /// Loads the data of each pending stream. The length is its resolved Length when usable,
        /// otherwise the gap from its data start to the next larger xref offset. Data read from a
        /// guessed gap is trimmed back to the last endstream tag and then passed through the
        /// security handler.
        /// </summary>
        private void LoadDirectStreams(Dictionary<int, PdfCosStream> cosObjectStreams)
        {
            //Load direct streams. Sort streams by file position. We need this to be able to read till next stream
            //if /Length value was not loaded (damaged file).
            long[] sortedPositions = GetSortedXrefOffsets();

            foreach (KeyValuePair<int, PdfCosStream> stream in cosObjectStreams)
            {
                PdfCosStream cosStream = stream.Value;

                // Read under one fixed key with a default of "". It decides below whether a
                // guessed length sends the stream down the raw path.
                string filter = cosStream.BatchBuildMenuItem(PaneToken.SplitClient(439), "");
                PdfCosNumber lengthObject = null;

                PdfCosIndirectReference lengthReference = cosStream[PdfNames.Length] as PdfCosIndirectReference;
                if (lengthReference != null)
                {
                    lengthObject = DisconnectView(lengthReference, m_SecurityHandler) as PdfCosNumber;
                }
                else
                {
                    lengthObject = cosStream[PdfNames.Length] as PdfCosNumber;
                }

                // A missing or unresolved Length counts as 0, which makes the gap below the
                // length.
                if (lengthObject == null)
                {
                    lengthObject = new PdfCosNumber(0);
                }

                bool lengthMismatch = false;

                long endPosition = m_Reader.Seek(cosStream.EditToolbar, SeekOrigin.Begin);

                int length = (int)lengthObject.Value;

                int position = 0;

                // Finds this object's offset among the sorted offsets and steps past equal values
                // to the next larger one. Example: data starting at 2000, object at 1980, next
                // offset 2400 gives position 400. When the object is last, the gap runs to the end
                // of the file. When its offset is not found, position stays 0.
                long currentPosition = m_XrefTable[stream.Key].Offset;
                int index = Array.IndexOf<long>(sortedPositions, currentPosition);
                if (index != -1)
                {
                    for (; (index < sortedPositions.Length && sortedPositions[index] == currentPosition); index++)
                    {
                    }

                    if (index == sortedPositions.Length)
                    {
                        position = (int)(m_Parser.AttachServer.Length - cosStream.EditToolbar);
                    }
                    else
                    {
                        position = (int)(sortedPositions[index] - cosStream.EditToolbar);
                    }

                    // A zero length is replaced by the gap and marked as a mismatch.
                    if (length == 0)
                    {
                        length = position;
                        lengthMismatch = true;
                    }
                }

                // The raw path is taken when the length had to be guessed and the filter value
                // differs from one fixed value. A large gap below also forces it.
                bool isFilterd = (filter != PaneToken.SplitClient(12840) && lengthMismatch);

                if (length > 0)
                {
                    // The length of a fixed string token is subtracted from the gap before it is
                    // compared with the declared length.
                    position -= PaneToken.SplitClient(486450).Length;

                    // A gap more than 8 bytes past the declared length overrides it. Example:
                    // declared 100 and gap 400 minus the token length L; if 400 − L exceeds 108,
                    // length becomes 400 − L and the raw path is used.
                    if (position > length + 8)
                    {
                        isFilterd = true;
                        length = position;
                    }

                    // A zero gap yields an empty PdfBlockStream, as does a length that is not
                    // positive.
                    if (position != 0)
                    {
                        if (isFilterd)
                        {
                            //Load content stream as it is.
                            cosStream.InternalStream = m_Parser.NavigateNode(length, (int) (cosStream.CloseView), (int) (cosStream.SequenceNumber), new TeltanexToken(), m_Buffer1);

                            byte[] endStreamTag = new byte[] { 101, 110, 100, 115, 116, 114, 101, 97, 109 };/*endstream*/
                            byte[] endStreamTest = new byte[endStreamTag.Length];
                            if (cosStream.InternalStream.Length > endStreamTag.Length)
                            {
                                long p;
                                // Searches backward from the last possible start down to offset 1
                                // for the endstream tag. The first match from the end sets the new
                                // length, which drops the tag and everything after it. With no
                                // match, data of 21 bytes or fewer is emptied and longer data is
                                // kept whole.
                                for (p = cosStream.InternalStream.Length - endStreamTag.Length; p > 0; p--)
                                {
                                    cosStream.InternalStream.Position = p;
                                    cosStream.InternalStream.Read(endStreamTest, 0, endStreamTest.Length);
                                    if (TeltanexConverter.UncheckTemplate(endStreamTag, 0, endStreamTest, 0, endStreamTag.Length))
                                    {
                                        break;
                                    }
                                }
                                if (p > 0)
                                {
                                    cosStream.InternalStream.SetLength(p);
                                }
                                else
                                {
                                    if (cosStream.InternalStream.Length <= 21)
                                    {
                                        cosStream.InternalStream.SetLength(0);
                                    }
                                }
                            }
                            else
                            {
                                // Data no longer than the tag itself is emptied.
                                cosStream.InternalStream.SetLength(0);
                            }

                            // When the document handler is not a TeltanexToken, non-empty trimmed
                            // data goes through its BuildSymbol with the object and generation
                            // numbers, and the result replaces the stream data.
                            if (cosStream.InternalStream.Length > 0 && !(m_SecurityHandler is TeltanexToken))
                            {
                                cosStream.InternalStream = m_SecurityHandler.BuildSymbol(cosStream.InternalStream, (int) (cosStream.CloseView), (int) (cosStream.SequenceNumber)) as PdfStream;
                            }
                        }
                        else // load content using NavigateNode
                        {
                            // A trusted length is read through NavigateNode with the document's
                            // handler, in the same way DisableTreeNode reads stream data.
                            cosStream.InternalStream = m_Parser.NavigateNode(length, (int) (cosStream.CloseView), (int) (cosStream.SequenceNumber), m_SecurityHandler, m_Buffer1);
                        }
                    }
                    else
                        cosStream.InternalStream = new PdfBlockStream();
                }
                else
                    cosStream.InternalStream = new PdfBlockStream();
            }
        }

        /// <summary>
        /// Returns one value per table slot, sorted ascending. Null slots contribute 0, so zeros
        /// gather at the front, and duplicate offsets can occur, which is why LoadDirectStreams
        /// steps over equal values.
        /// </summary>
        private long[] GetSortedXrefOffsets()
        {
            long[] positions = new long[m_XrefTable.Length];

            for (int i = 0; i < m_XrefTable.Length; i++)
            {
                if (m_XrefTable[i] != null)
                {
                    positions[i] = m_XrefTable[i].Offset;
                }
            }

            System.Array.Sort(positions);

            return positions;
        }

        //Decrypt names entries.
        internal void EditGroup(string NamesCategoryName)
        {
            // Looks for the named category first directly in the catalog, and only when it is
            // absent there in the Names dictionary. Names is resolved and written back on the way.
            // d tracks the dictionary that held the entry, so the resolved value is written back
            // there.
            PdfCosDictionary d = m_PdfRoot;
            PdfCosObject o = d[NamesCategoryName];
            if (o == null)
            {
                PdfCosDictionary names = m_PdfRoot[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    PdfCosIndirectReference namesReference = m_PdfRoot[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesReference != null)
                    {
                        names = DisconnectView(namesReference, m_SecurityHandler) as PdfCosDictionary;
                        if (names != null)
                        {
                            m_PdfRoot[PdfNames.Names] = names;
                        }
                    }
                }
                if (names != null)
                {
                    d = names;
                    o = d[NamesCategoryName];
                }
            }
            if (o != null)
            {
                if (o.Type == PdfCosObjectType.IndirectReference)
                {
                    o = DisconnectView(o as PdfCosIndirectReference, m_SecurityHandler);
                }
            }
            if (o != null)
            {
                d[NamesCategoryName] = o;
                // Containers, dictionaries and arrays are then fully resolved by InsertIcon
                // without resetting object numbers. Other value types are only stored.
                if (o.Type == PdfCosObjectType.Cos || o.Type == PdfCosObjectType.Dictionary || o.Type == PdfCosObjectType.Array)
                {
                    InsertIcon(o, false, true);
                }
            }
        }

        /// <summary>
        /// Links Parent entries across the page tree first, which needs ViewDrive to have made
        /// Pages a dictionary. It then resolves the outline root and walks it with deref set, so
        /// every container reached gets CloseView 0 and ConnectAssistant true. The outline is not
        /// written back to the catalog. Returns null when the catalog has none.
        /// </summary>
        internal PdfCosDictionary CopyToolbox()
        {
            FindParentPageTreeAttributs(m_PdfRoot[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = m_PdfRoot[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference outlinesReference = m_PdfRoot[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesReference != null)
                {
                    outlines = DisconnectView(outlinesReference, m_SecurityHandler) as PdfCosDictionary;
                }
            }
            if (outlines != null)
            {
                InsertIcon(outlines, true, true);
            }
            return outlines;
        }

        /// <summary>
        /// Resolves Names and its JavaScript entry, writes both back and walks the JavaScript tree
        /// with deref and stream loading. Missing entries end the method silently.
        /// </summary>
        internal void CheckFunction()
        {
            PdfCosDictionary names = m_PdfRoot[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = m_PdfRoot[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = DisconnectView(namesReference, m_SecurityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        m_PdfRoot[PdfNames.Names] = names;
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
                        javaScript = DisconnectView(javaScriptReference, m_SecurityHandler) as PdfCosDictionary;
                    }
                }
                if (javaScript != null)
                {
                    names[PdfNames.JavaScript] = javaScript;
                    InsertIcon(javaScript, true, true);
                }
            }
        }
        /// <summary>
        /// Does the same for the embedded-files tree, passing includeFileAttachments as
        /// loadStreams. When it is false, DisconnectView gets valid false: stream data is not
        /// queued for loading, and cached streams are not reparsed.
        /// </summary>
        internal void UpdateAction(bool includeFileAttachments)
        {
            PdfCosDictionary names = m_PdfRoot[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = m_PdfRoot[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = DisconnectView(namesReference, m_SecurityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        m_PdfRoot[PdfNames.Names] = names;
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
                        embeddedFiles = DisconnectView(embeddedFilesReference, m_SecurityHandler) as PdfCosDictionary;
                    }
                }
                if (embeddedFiles != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    InsertIcon(embeddedFiles, true, includeFileAttachments);
                }
            }
        }

        /// <summary>
        /// Does the same for the named-destinations tree, always loading streams.
        /// </summary>
        internal void EditDockingPane()
        {
            PdfCosDictionary names = m_PdfRoot[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesReference = m_PdfRoot[PdfNames.Names] as PdfCosIndirectReference;
                if (namesReference != null)
                {
                    names = DisconnectView(namesReference, m_SecurityHandler) as PdfCosDictionary;
                    if (names != null)
                    {
                        m_PdfRoot[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary dests = names[PdfNames.Dests] as PdfCosDictionary;
                if (dests == null)
                {
                    PdfCosIndirectReference destsReference = names[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destsReference != null)
                    {
                        dests = DisconnectView(destsReference, m_SecurityHandler) as PdfCosDictionary;
                    }
                }
                if (dests != null)
                {
                    names[PdfNames.Dests] = dests;
                    InsertIcon(dests, true, true);
                }
            }
        }
        /// <summary>
        /// Returns the page at pageIndex with its top-level entries resolved, and throws outside
        /// 0..m_PageCount−1. Each fixed key string selects a branch that works on the entry named
        /// in its body. Annotations are walked only with includeNavigationData, and contents are
        /// rewritten only with includeFileAttachments.
        /// </summary>
        internal PdfCosDictionary OrderToolbox(int pageIndex, bool includeNavigationData, bool includeFileAttachments)
        {
            if (pageIndex < 0 || pageIndex >= m_PageCount)
            {
                throw new ArgumentOutOfRangeException(PaneToken.SplitClient(486487));
            }

            //location page with specified page number.
            PdfCosDictionary page = ConnectAssembly(pageIndex);

            //Decrypt page keys.
            foreach (string key in page.Keys)
            {
                if (key == PaneToken.SplitClient(16855))
                {
                    if (includeNavigationData)
                    {
                        InsertIcon(page[PdfNames.Annots], false, true);
                    }
                }
                else if (key == PaneToken.SplitClient(452235))
                {
                    if (includeFileAttachments)
                    {
                        PdfCosObject contentObject = page[PdfNames.Contents];
                        // Only a referenced Contents entry is handled. Its table cache entry is
                        // cleared, so the next DisconnectView of that number parses the object
                        // again. A container result makes Contents a one-element array holding the
                        // original reference; an array result replaces Contents directly; any
                        // other type leaves the reference.
                        if (contentObject.Type == PdfCosObjectType.IndirectReference)
                        {
                            PdfCosIndirectReference contentsReference = contentObject as PdfCosIndirectReference;
                            long contentsobjno = contentsReference.ObjectNumber;

                            contentObject = DisconnectView(contentsReference, m_SecurityHandler);

                            if (contentObject.Type == PdfCosObjectType.Cos) //decrypted by object stream
                            {
                                m_XrefTable[contentsobjno].ReferencedObject = null;
                                PdfCosArray contents = new PdfCosArray();
                                contents.Add(contentsReference);
                                page[PdfNames.Contents] = contents;
                            }
                            else if (contentObject.Type == PdfCosObjectType.Array)
                            {
                                m_XrefTable[contentsobjno].ReferencedObject = null;

                                page[PdfNames.Contents] = contentObject;
                            }
                        }
                    }
                }
                else if (key == PaneToken.SplitClient(456159))
                {
                    // The resources value is resolved and stored, and then six of its subentries
                    // are resolved one level if they are references. ExtGState is not among them
                    // here; InheritResources resolves it.
                    PdfCosObject value = page[PdfNames.Resources];

                    if (value.Type == PdfCosObjectType.IndirectReference)
                    {
                        value = DisconnectView(value as PdfCosIndirectReference, m_SecurityHandler);
                    }
                    if (value != null)
                    {
                        page[PdfNames.Resources] = value;

                        PdfCosDictionary resources = value as PdfCosDictionary;

                        PdfCosIndirectReference fonts = resources[PdfNames.Font] as PdfCosIndirectReference;
                        if (fonts != null)
                        {
                            resources[PdfNames.Font] = DisconnectView(fonts, m_SecurityHandler);
                        }

                        PdfCosIndirectReference xObject = resources[PdfNames.XObject] as PdfCosIndirectReference;
                        if (xObject != null)
                        {
                            resources[PdfNames.XObject] = DisconnectView(xObject, m_SecurityHandler);
                        }

                        PdfCosIndirectReference colorSpace = resources[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (colorSpace != null)
                        {
                            resources[PdfNames.ColorSpace] = DisconnectView(colorSpace, m_SecurityHandler);
                        }

                        PdfCosIndirectReference pattern = resources[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (pattern != null)
                        {
                            resources[PdfNames.Pattern] = DisconnectView(pattern, m_SecurityHandler);
                        }

                        PdfCosIndirectReference shading = resources[PdfNames.Shading] as PdfCosIndirectReference;
                        if (shading != null)
                        {
                            resources[PdfNames.Shading] = DisconnectView(shading, m_SecurityHandler);
                        }

                        PdfCosIndirectReference properties = resources[PdfNames.Properties] as PdfCosIndirectReference;
                        if (properties != null)
                        {
                            resources[PdfNames.Properties] = DisconnectView(properties, m_SecurityHandler);
                        }

                        resources.ConnectAssistant = false;
                    }
                }
                else if (key == PaneToken.SplitClient(453787))
                {
                    InsertIcon(page[PdfNames.Group], false, true);
                }
                else
                {
                    // Any other key has a reference value resolved one level and written back.
                    // Direct values are left untouched.
                    PdfCosObject value = page[key];

                    if (value.Type == PdfCosObjectType.IndirectReference)
                    {
                        value = DisconnectView(value as PdfCosIndirectReference, m_SecurityHandler);
                        page[key] = value;
                    }
                }
            }

            page.ConnectAssistant = false;

            return page;

        }

        /// <summary>
        /// Returns the pages at the given indexes, each with merged resources and inherited boxes
        /// and rotation. With navigation data the pages also have their references resolved and
        /// their annotation arrays copied.
        /// </summary>
        internal PdfCosDictionary[] DisconnectDialog(int[] zeroBaseIndexes, bool includeNavigationData, bool includeFileAttachments)
        {
            PdfXrefEntry[] oldXref = m_XrefTable;

            if (includeNavigationData)
            {
                // With navigation data but no attachments, the work runs against a table of copied
                // entries built by the PdfXrefEntry copy constructor, so cache writes during the
                // walk land in the copies. The original array is put back before returning.
                if (!includeFileAttachments)// this prevent copying document if all data is needed
                {
                    PdfXrefEntry[] xrefTable = new PdfXrefEntry[m_XrefTable.Length];
                    for (int i = 0; i < xrefTable.Length; i++)
                    {
                        if (m_XrefTable[i] != null)
                        {
                            xrefTable[i] = new PdfXrefEntry(m_XrefTable[i]);
                        }
                    }
                    m_XrefTable = xrefTable;
                }
            }

            PdfCosDictionary[] pages = new PdfCosDictionary[zeroBaseIndexes.Length];

            for (int i = 0; i < zeroBaseIndexes.Length; i++)
            {
                PdfCosDictionary page = null;

                // The cached leaf list is used when it covers the index; otherwise ConnectAssembly
                // walks the tree, which throws for an index outside the page count.
                if (zeroBaseIndexes[i] < m_PageCosDictionaries.Count)
                {
                    page = m_PageCosDictionaries[zeroBaseIndexes[i]];
                }

                if (page == null)
                {
                    page = ConnectAssembly(zeroBaseIndexes[i]);
                }

                InheritResources(page);

                if (includeNavigationData)
                {
                    // The page is replaced by AssemblySet.PrintTeltanex's result, and
                    // OriginalObjectNumber is carried over so the page can still be mapped back.
                    // Both objects must be containers for the casts to work.
                    long originalObjectNumber = (page as PdfCosDictionaryContainer).OriginalObjectNumber;
                    page = AssemblySet.PrintTeltanex(page);
                    (page as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;

                    InsertIcon(page, true, true);

                    // The annotation array is rebuilt element by element, so the returned page
                    // holds a new array object with the same members.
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

                // Boxes and rotation absent from the page are copied from the nearest ancestor
                // that has them. Resources were already merged above.
                ValidateAndPropgateProperty(page, PdfNames.MediaBox);
                ValidateAndPropgateProperty(page, PdfNames.CropBox);
                ValidateAndPropgateProperty(page, PdfNames.TrimBox);
                ValidateAndPropgateProperty(page, PdfNames.BleedBox);
                ValidateAndPropgateProperty(page, PdfNames.ArtBox);

                ValidateAndPropgateProperty2(page, PdfNames.Rotate);

                pages[i] = page;
            }

            m_XrefTable = oldXref;

            return pages;
        }

        /// <summary>
        /// Copies an array-valued attribute from the nearest ancestor when the page lacks it.
        /// Example: a page with no CropBox under a parent with none and a grandparent holding [0 0
        /// 612 792] receives that same array object.
        /// </summary>
        private void ValidateAndPropgateProperty(PdfCosDictionary page, PdfCosName pageProperty)
        {
            if (page[pageProperty] == null)
            {
                PdfCosArray mediaBox = null;
                if (page[PdfNames.Parent] != null)
                {
                    // A referenced Parent is followed only through objects already cached in the
                    // table. The walk stops at the first ancestor whose entry is missing or not
                    // loaded, or that is not a dictionary.
                    PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;

                    while (parentReference != null)
                    {
                        PdfXrefEntry crossRef = m_XrefTable[parentReference.ObjectNumber];

                        if (crossRef == null)
                        {
                            break;
                        }

                        PdfCosDictionary pageBranch = crossRef.ReferencedObject as PdfCosDictionary;

                        if (pageBranch == null)
                        {
                            break;
                        }

                        mediaBox = pageBranch[pageProperty] as PdfCosArray;

                        if (mediaBox != null)
                        {
                            break;
                        }

                        parentReference = pageBranch[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    //test for loop
                    HashSet<PdfCosDictionary> testLoop = new HashSet<PdfCosDictionary>();

                    // A direct Parent is followed as dictionaries. Only one of the two walks can
                    // run, since one entry cannot be both a reference and a dictionary. The set
                    // stops cycles, and an ancestor's attribute held as a reference is resolved
                    // through the table and cached.
                    PdfCosDictionary parentNode = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentNode != null)
                    {
                        if (testLoop.Contains(parentNode))
                        {
                            break;
                        }

                        testLoop.Add(parentNode);

                        mediaBox = parentNode[pageProperty] as PdfCosArray;

                        if (mediaBox == null)
                        {
                            PdfCosIndirectReference reference = parentNode[pageProperty] as PdfCosIndirectReference;
                            if (reference != null)
                            {
                                PdfXrefEntry crossRef = m_XrefTable[reference.ObjectNumber];
                                if (crossRef == null)
                                {
                                    break;
                                }
                                if (crossRef.ReferencedObject == null)
                                {
                                    crossRef.ReferencedObject = DisconnectView(reference, m_SecurityHandler) as PdfCosArray;
                                }

                                mediaBox = crossRef.ReferencedObject as PdfCosArray;
                            }
                        }

                        if (mediaBox != null)
                        {
                            break;
                        }

                        parentNode = parentNode[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                // Only an array value is copied; any other type found in an ancestor is ignored.
                if (mediaBox != null)
                {
                    page[pageProperty] = mediaBox;
                }
            }
        }

        /// <summary>
        /// The numeric twin of the method above, used for Rotate. Example: a page with no Rotate
        /// under a parent with Rotate 90 receives that PdfCosNumber. Non-number values are ignored.
        /// </summary>
        private void ValidateAndPropgateProperty2(PdfCosDictionary page, PdfCosName pageProperty)
        {
            if (page[pageProperty] == null)
            {
                PdfCosNumber rotate = null;
                if (page[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;

                    while (parentReference != null)
                    {
                        PdfXrefEntry crossRef = m_XrefTable[parentReference.ObjectNumber];

                        if (crossRef == null)
                        {
                            break;
                        }

                        PdfCosDictionary pageBranch = crossRef.ReferencedObject as PdfCosDictionary;

                        if (pageBranch == null)
                        {
                            break;
                        }

                        rotate = pageBranch[pageProperty] as PdfCosNumber;

                        if (rotate != null)
                        {
                            break;
                        }

                        parentReference = pageBranch[PdfNames.Parent] as PdfCosIndirectReference;
                    }

                    //test for loop
                    HashSet<PdfCosDictionary> testLoop = new HashSet<PdfCosDictionary>();

                    PdfCosDictionary parentNode = page[PdfNames.Parent] as PdfCosDictionary;
                    while (parentNode != null)
                    {
                        if (testLoop.Contains(parentNode))
                        {
                            break;
                        }

                        testLoop.Add(parentNode);

                        rotate = parentNode[pageProperty] as PdfCosNumber;

                        if (rotate == null)
                        {
                            PdfCosIndirectReference reference = parentNode[pageProperty] as PdfCosIndirectReference;
                            if (reference != null)
                            {
                                PdfXrefEntry crossRef = m_XrefTable[reference.ObjectNumber];
                                if (crossRef == null)
                                {
                                    break;
                                }
                                if (crossRef.ReferencedObject == null)
                                {
                                    crossRef.ReferencedObject = DisconnectView(reference, m_SecurityHandler) as PdfCosNumber;
                                }

                                rotate = crossRef.ReferencedObject as PdfCosNumber;
                            }
                        }

                        if (rotate != null)
                        {
                            break;
                        }

                        parentNode = parentNode[PdfNames.Parent] as PdfCosDictionary;
                    }
                }

                if (rotate != null)
                {
                    page[pageProperty] = rotate;
                }
            }
        }

        /// <summary>
        /// Merges the page's own resources with the nearest ancestor's and stores the result on the
        /// page. Subentries held as references in either dictionary are resolved to direct values
        /// first.
        /// </summary>
        private void InheritResources(PdfCosDictionary page)
        {
            PdfCosDictionary pageResources = null;
            if (page[PdfNames.Parent] != null)
            {
                // The ancestor search uses the same two exclusive walks as
                // ValidateAndPropgateProperty: cached references only, or direct dictionaries with
                // a cycle set.
                PdfCosIndirectReference parentReference = page[PdfNames.Parent] as PdfCosIndirectReference;

                while (parentReference != null)
                {
                    PdfXrefEntry crossRef = m_XrefTable[parentReference.ObjectNumber];

                    if (crossRef == null)
                    {
                        break;
                    }

                    PdfCosDictionary pageBranch = crossRef.ReferencedObject as PdfCosDictionary;

                    if (pageBranch == null)
                    {
                        break;
                    }

                    pageResources = pageBranch[PdfNames.Resources] as PdfCosDictionary;

                    if (pageResources != null)
                    {
                        break;
                    }

                    parentReference = pageBranch[PdfNames.Parent] as PdfCosIndirectReference;
                }

                //test for loop

                HashSet<PdfCosDictionary> testLoop = new HashSet<PdfCosDictionary>();

                PdfCosDictionary parentNode = page[PdfNames.Parent] as PdfCosDictionary;
                while (parentNode != null)
                {
                    if (testLoop.Contains(parentNode))
                    {
                        break;
                    }

                    testLoop.Add(parentNode);

                    pageResources = parentNode[PdfNames.Resources] as PdfCosDictionary;

                    if (pageResources == null)
                    {
                        PdfCosIndirectReference reference = parentNode[PdfNames.Resources] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            PdfXrefEntry crossRef = m_XrefTable[reference.ObjectNumber];
                            if (crossRef != null)
                            {
                                if (crossRef.ReferencedObject == null)
                                {
                                    crossRef.ReferencedObject = DisconnectView(reference, m_SecurityHandler);
                                }

                                pageResources = crossRef.ReferencedObject as PdfCosDictionary;
                            }
                        }
                    }

                    if (pageResources != null)
                    {
                        break;
                    }

                    parentNode = parentNode[PdfNames.Parent] as PdfCosDictionary;
                }
            }

            PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;

            // The page's own Resources may be direct or referenced. A referenced one is resolved
            // through the table cache, and its Type entry is set to null.
            if (resources == null)
            {
                PdfCosIndirectReference resourcesReference = page[PdfNames.Resources] as PdfCosIndirectReference;
                if (resourcesReference != null)
                {
                    PdfXrefEntry crossRef = m_XrefTable[resourcesReference.ObjectNumber];
                    if (crossRef != null)
                    {
                        if (crossRef.ReferencedObject == null)
                        {
                            crossRef.ReferencedObject = DisconnectView(resourcesReference, m_SecurityHandler);
                        }

                        resources = crossRef.ReferencedObject as PdfCosDictionary;

                        if (resources != null)
                        {
                            resources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (resources != null)
            {
                // Seven subentries of each dictionary are replaced by their resolved objects. This
                // edits the dictionaries in place, including cached ancestor objects shared by
                // other pages.
                SetDictionaryValue(PdfNames.Font, resources);

                SetDictionaryValue(PdfNames.XObject, resources);

                SetDictionaryValue(PdfNames.ExtGState, resources);

                SetDictionaryValue(PdfNames.Shading, resources);

                SetDictionaryValue(PdfNames.Pattern, resources);

                SetDictionaryValue(PdfNames.Properties, resources);

                SetDictionaryValue(PdfNames.ColorSpace, resources);
            }

            if (pageResources != null)
            {
                SetDictionaryValue(PdfNames.Font, pageResources);

                SetDictionaryValue(PdfNames.XObject, pageResources);

                SetDictionaryValue(PdfNames.ExtGState, pageResources);

                SetDictionaryValue(PdfNames.Shading, pageResources);

                SetDictionaryValue(PdfNames.Pattern, pageResources);

                SetDictionaryValue(PdfNames.Properties, pageResources);

                SetDictionaryValue(PdfNames.ColorSpace, pageResources);
            }

            // When both exist and differ, ClientSite.BatchBuildAction's result is used. When only
            // the ancestor's exists, the page gets that dictionary object. When only the page's
            // own exists, resources becomes null, and the page's entry is left as it was.
            if (resources != null && pageResources != null)
            {
                if (resources != pageResources)
                {
                    resources = ClientSite.BatchBuildAction(resources, pageResources);
                }
            }
            else
            {
                resources = pageResources;
            }

            if (resources != null)
            {
                // A Cos container is copied into a plain PdfCosDictionary built from its
                // ReplaceFile before being stored on the page.
                if (resources.Type == PdfCosObjectType.Cos)
                {
                    resources = new PdfCosDictionary(resources.ReplaceFile);
                }
                page[PdfNames.Resources] = resources;
            }
        }

        /// <summary>
        /// Replaces a referenced subentry with the object cached in the table, parsing it first if
        /// the cache is empty. An entry absent from the table leaves the reference. A dictionary
        /// result gets ProcessIcon set, which makes InsertIcon push it for a further walk.
        /// </summary>
        private void SetDictionaryValue(PdfCosName dictionaryEntry, PdfCosDictionary resources)
        {
            PdfCosIndirectReference itemReference = resources[dictionaryEntry] as PdfCosIndirectReference;

            if (itemReference != null)
            {
                PdfXrefEntry crossRef = m_XrefTable[itemReference.ObjectNumber];

                if (crossRef != null)
                {
                    if (crossRef.ReferencedObject == null)
                    {
                        crossRef.ReferencedObject = DisconnectView(itemReference, m_SecurityHandler);
                    }

                    PdfCosDictionary item = crossRef.ReferencedObject as PdfCosDictionary;
                    if (item != null)
                    {
                        item.ProcessIcon = true; // indicate that dictionary value was changed to dictionary.
                    }

                    resources[dictionaryEntry] = crossRef.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a detached dictionary holding seven entries of the page, resolves everything
        /// reachable from it, and returns it; it throws for an index outside the page count. Boxes
        /// are propagated on the page first so the copy carries inherited values. Rotate is copied
        /// only as set on the page itself.
        /// </summary>
        internal PdfCosDictionary HideClient(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= m_PageCount)
            {
                throw new ArgumentOutOfRangeException(PaneToken.SplitClient(486487));
            }

            PdfCosDictionary page = ConnectAssembly(pageIndex);

            ValidateAndPropgateProperty(page, PdfNames.MediaBox);
            ValidateAndPropgateProperty(page, PdfNames.CropBox);

            // The copy shares its values with the page, so the InsertIcon walk below also resolves
            // references inside the page's own nested objects.
            PdfCosDictionary InheritedCopy = new PdfCosDictionary();

            InheritedCopy[PdfNames.MediaBox] = page[PdfNames.MediaBox];
            InheritedCopy[PdfNames.CropBox] = page[PdfNames.CropBox];
            InheritedCopy[PdfNames.Rotate] = page[PdfNames.Rotate];
            InheritedCopy[PdfNames.Contents] = page[PdfNames.Contents];
            InheritedCopy[PdfNames.Resources] = page[PdfNames.Resources];
            InheritedCopy[PdfNames.Group] = page[PdfNames.Group];
            InheritedCopy[PdfNames.Annots] = page[PdfNames.Annots];

            InsertIcon(InheritedCopy, true, true);

            ValidateAndPropgateProperty(InheritedCopy, PdfNames.MediaBox);
            ValidateAndPropgateProperty(InheritedCopy, PdfNames.CropBox);

            // The annotation array is rebuilt, so the copy does not hold the page's array object.
            PdfCosArray annot = InheritedCopy[PdfNames.Annots] as PdfCosArray;
            if (annot != null)
            {
                PdfCosArray newAnnots = new PdfCosArray();
                for (int j = 0; j < annot.Length; j++)
                {
                    newAnnots.Add(annot[j]);
                }
                InheritedCopy[PdfNames.Annots] = newAnnots;
            }

            return InheritedCopy;
        }

        internal Addin CleanConfig
        {
            get
            {
                return m_Parser;
            }
        }
        internal PdfSecurityHandler ClearPackage
        {
            get
            {
                return m_SecurityHandler;
            }
        }
        internal string DetachMethod
        {
            get
            {
                return m_Version;
            }
        }
        /// <summary>
        /// Returns the startxref offset found by CloseView.
        /// </summary>
        internal long ShowResource
        {
            get
            {
                return m_StartxrefOffset;
            }
        }
        /// <summary>
        /// True when the newest cross-reference section was a stream.
        /// </summary>
        internal bool RemoveNetwork
        {
            get
            {
                return m_IsXrefStream;
            }
        }
        internal EmulatorContext ReplaceClient
        {
            get
            {
                return m_PdfRoot;
            }
        }
        internal PdfCosDictionary ReplaceWindow
        {
            get
            {
                return m_OptionalContentPropertiesDictionary;
            }
        }
        internal PdfCosDictionary ConnectAssistant
        {
            get
            {
                return m_CatalogAcroForm;
            }
        }
        internal PdfCosDictionaryContainer SearchDialog
        {
            get
            {
                return m_InfoDictionary;
            }
        }
        /// <summary>
        /// Returns the live table array itself, so callers see and change the same entries.
        /// </summary>
        internal PdfXrefEntry[] RegisterToolbox
        {
            get
            {
                return m_XrefTable;
            }
        }

        internal List<PdfCosDictionaryContainer> UpdateOutline
        {
            get
            {
                return m_PageCosDictionaries;
            }
        }
        /// <summary>
        /// The page count that every page-index range check uses. Setting it changes which indexes
        /// are accepted.
        /// </summary>
        internal int SortDisk
        {
            get { return m_PageCount; }
            set { m_PageCount = value; }
        }
        /// <summary>
        /// Reads the length of the table and so needs the table to exist.
        /// </summary>
        internal long ProcessBitmap { get { return m_XrefTable.Length; } }

        #region internals

        /// <summary>
        /// Maps the file through its cross-reference chain and checks the result. It returns false
        /// when there is no header or startxref, when the chain fails or loops, or when any 'n'
        /// offset lies outside the file. It also returns false when Root does not resolve to a
        /// container or its Pages entry is not a reference.
        /// </summary>
        internal bool SaveTextFile(string password, bool isInUpdateMode)
        {
            bool mapped = false;

            // A negative header offset means no header was found, and mapping is skipped.
            int headerOffset = ReplaceDatabase();

            if (headerOffset >= 0)
            {
                m_StartxrefOffset = CloseView();
                if (m_StartxrefOffset > 0)
                {
                    m_VisitedXrefOffsets.Clear();
                    // The header offset is passed as the delta, so sections can also be looked for
                    // shifted by the bytes that precede the header.
                    if (QuoteDeployment(m_Buffer1, m_StartxrefOffset, headerOffset))
                    {
                        mapped = true;

                        //test for invalid offsets in mapped xref table.
                        for (int i = 0; i < m_XrefTable.Length; i++)
                        {
                            if (m_XrefTable[i] != null)
                            {
                                if (m_XrefTable[i].Type == 'n')
                                {
                                    // Offsets must satisfy 0 ≤ offset < file length. One entry
                                    // outside that range rejects the whole mapping.
                                    if (m_XrefTable[i].Offset >= 0 && m_XrefTable[i].Offset < m_Reader.Length)
                                    {
                                        continue;
                                    }
                                    mapped = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (mapped)
            {
                // In update mode the decryption handler is built from the trailer; otherwise a
                // plain TeltanexToken is used and encryption is not read.
                if (isInUpdateMode)
                {
                    DetachQueue(password);
                }
                else
                {
                    m_SecurityHandler = new TeltanexToken();
                }

                PdfCosDictionaryContainer root = null;

                PdfCosIndirectReference rootReference = m_CosObjects[0][PdfNames.Root] as PdfCosIndirectReference;

                if (rootReference != null)
                {
                    root = DisconnectView(rootReference, m_SecurityHandler) as PdfCosDictionaryContainer;
                }

                mapped = root != null;

                if (mapped)
                {
                    PdfCosIndirectReference rootPagesReference = root[PdfNames.Pages] as PdfCosIndirectReference;
                    mapped = rootPagesReference != null;
                    // Only in update mode must the Pages reference also resolve to a container;
                    // otherwise its presence is enough.
                    if (mapped && isInUpdateMode)
                    {
                        mapped = DisconnectView(rootPagesReference, m_SecurityHandler) is PdfCosDictionaryContainer;
                    }
                }
            }

            return mapped;
        }

        /// <summary>
        /// Grows the table to size, copying the existing entries into the new array; a smaller size
        /// is ignored. Example: a 10-slot table asked for 25 becomes 25 slots with the first ten
        /// kept.
        /// </summary>
        private void EnsureXrefTableSize(long size)
        {
            // reallocate the XRef table
            if (m_XrefTable == null)
            {
                m_XrefTable = new PdfXrefEntry[size];
            }
            else
            {
                if (size > m_XrefTable.Length) // allocate a larger XRef Table
                {
                    PdfXrefEntry[] newXrefTable = new PdfXrefEntry[size];
                    Array.Copy(m_XrefTable, 0, newXrefTable, 0, m_XrefTable.Length);
                    m_XrefTable = newXrefTable;
                }
            }
        }

        internal int ReplaceDatabase()
        {
            long curPos = m_Reader.Seek(0, SeekOrigin.Begin);

            // Reads the first 1024 bytes into the shared buffer and searches it for the header
            // tag.
            m_Reader.Read(m_Buffer1, 0, 1024);

            byte[] pdfHeaderTag1 = new byte[] { 37, 80, 68, 70, 45 };//%PDF-
            int headerOffset = TeltanexConverter.SplitClient(m_Buffer1, 0, pdfHeaderTag1);
            if (headerOffset >= 0)
            {
                // The version is the three bytes after the 5-byte tag, so a header "%PDF-1.7"
                // gives "1.7".
                m_Version = DialogLoader.RebuildSelection.SplitLine(m_Buffer1, headerOffset + 5, 3);
            }

            return headerOffset;
        }

        /// <summary>
        /// Returns the number after the last startxref tag in the file's tail, or -1 when the tag
        /// is absent or nothing could be read.
        /// </summary>
        internal long CloseView()
        {
            byte[] searchBuffer = new byte[4096];
            long sxrefoffset = -1;

            // Reads the last 4096 bytes, or the whole file when it is smaller. Example: a
            // 10000-byte file is read from 5904; a 3000-byte file is read from 0.
            long testOffsetReadPosition = (m_Reader.Length < searchBuffer.Length) ? 0 : (m_Reader.Length - searchBuffer.Length);
            long curPos = m_Reader.Seek(testOffsetReadPosition, SeekOrigin.Begin);
            int bytesRead = m_Reader.Read(searchBuffer, 0, searchBuffer.Length);

            if (bytesRead > 0)
            {
                byte[] startxref = new byte[] { 115, 116, 97, 114, 116, 120, 114, 101, 102 };//startxref

                // The scan runs backward, so the last tag in the tail wins, which is the one an
                // appended update wrote.
                for (int j = bytesRead - startxref.Length; j >= 0; j--)
                {
                    if (TeltanexConverter.UncheckTemplate(searchBuffer, j, startxref, 0, startxref.Length))//found
                    {
                        j += startxref.Length;

                        // Bytes for which TeltanexConverter.AttachServer is true are skipped, and
                        // then the run of bytes 48–57 is taken. Example: a tail
                        // "startxref\n1234\n" yields 1234.
                        while (j < bytesRead && TeltanexConverter.AttachServer(searchBuffer[j]))//find first digit.
                        {
                            j++;
                        }

                        int si = j;

                        while (j < bytesRead && (searchBuffer[j] >= 48 && searchBuffer[j] <= 57))//iterate digits untill 'whitespace'
                        {
                            j++;
                        }

                        sxrefoffset = (long)ClientContext.LoadDialog(searchBuffer, si, j - si);

                        break;
                    }
                }
            }

            return sxrefoffset;
        }

        /// <summary>
        /// Parses the section at xRefOffset and then follows its trailer's links recursively. It
        /// returns false on the first failure, or when an offset repeats within one walk.
        /// </summary>
        internal bool QuoteDeployment(byte[] buffer, long xRefOffset, int delta)
        {
            // HashSet.Add returns false for an offset already entered, so a chain that loops back
            // fails instead of recursing without end.
            if (!m_VisitedXrefOffsets.Add(xRefOffset))
            {
                return false;//reveal broken links.
            }
            if (ReplaceFile(buffer, xRefOffset, delta))
            {
                #region if prev entry exists parse trailer recursive prev .. prev and fill crossreference table

                // ReplaceFile has just appended this section's trailer, so it is the last element
                // of the list.
                PdfCosDictionary trailer = m_CosObjects[m_CosObjects.Count - 1];

                // Read under one key with a default of -1. A positive value is parsed recursively
                // before the value under the second key. Both parsers fill only empty slots, so
                // entries parsed earlier take precedence over later ones.
                long prevOffset = (long)trailer.GenerateAddin(PaneToken.SplitClient(458150), -1);

                if (prevOffset > 0)
                {
                    if (!QuoteDeployment(buffer, prevOffset, delta))
                    {
                        return false;
                    }
                }

                long xrefStm = (long)trailer.GenerateAddin(PaneToken.SplitClient(455792), -1);

                if (xrefStm > 0)
                {
                    // The second link is rejected when it points back at the current section or
                    // past the end of the file.
                    if (xrefStm == xRefOffset || xrefStm >= m_Reader.Length)
                    {
                        return false;//reveal broken links.
                    }

                    if (!QuoteDeployment(buffer, xrefStm, delta))
                    {
                        return false;
                    }
                }
                #endregion

                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses one section at xrefOffset and, if none is found there, tries once more at
        /// xrefOffset + delta. On that retry every 'n' offset read is shifted by delta too.
        /// Example: header at byte 12 and startxref 1000, with the section actually at 1012: the
        /// second try reads there and adds 12 to each offset.
        /// </summary>
        internal bool ReplaceFile(byte[] buffer, long xrefOffset, int delta)
        {
            bool entriesFound = false;
            int ndelta = 0;

            for (int k = 0; k < 2 && (!entriesFound); k++)
            {
                long curPos = m_Reader.Seek(xrefOffset, SeekOrigin.Begin);

                int t = m_Reader.ReadByte();
                while ((TeltanexConverter.AttachServer(t)))
                {
                    t = m_Reader.ReadByte();
                }

                // Steps back one byte, so the parser starts at the first byte not skipped.
                long counterPos = m_Reader.Seek(-1, SeekOrigin.Current);

                // Byte 120 starts the branch marked as the xref-table case. A digit starts an
                // object header, which is read as an xref stream.
                if (t == 120)//xref-table
                {
                    if (!m_IsXrefTable)
                    {
                        m_IsXrefTable = true;
                        m_IsXrefStream = false;
                    }

                    entriesFound = ParseXrefTable(buffer, ndelta);
                }
                else if (t >= 48 && t <= 57) //xref-stream
                {
                    if (!m_IsXrefTable)
                    {
                        m_IsXrefTable = true;
                        m_IsXrefStream = true;
                    }

                    entriesFound = HideActivity(buffer, ndelta);
                }

                // Stops after success. With a zero delta a retry would read the same place, so it
                // stops then too.
                if (entriesFound || delta == 0)
                {
                    break;
                }

                xrefOffset += delta;
                ndelta = delta;
            }

            return entriesFound;
        }

        // parses the xref table's subsections & the associated trailer dictionary.
        private bool ParseXrefTable(byte[] buffer, int delta)
        {
            ImageResolver keyword;
            // The first token must be the previousGenerator keyword, the one the comment below
            // names as the xref keyword.
            int length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);

            if (keyword != ImageResolver.previousGenerator)  // the xref keyword was expected
            {
                return false;
            }

            // parse subsections until we encounter the "trailer" keyword which ends the xref table and subsections.
            while (true)
            {
                // m_Parser.EnableToolbar.EnableToolbar is called before peeking. The subsection
                // loop ends as soon as the next byte is not a digit.
                m_Parser.EnableToolbar.EnableToolbar();
                int firstChar = m_Reader.Peek();
                if (firstChar < 48/*'0'*/ || firstChar > 57/*'9'*/) // didn't read a digit: handle possible exceptions: 'trailer' | 'startxref' | everything else
                    break;							               // exit while(true) loop

                // Read xref subsection header
                length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
                if (keyword != NumberToken)
                {
                    return false;
                }
                int firstElemnt = (int)ClientContext.LoadDialog(buffer, 0, length);

                length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
                if (keyword != NumberToken)
                {
                    return false;
                }

                int elements = (int)ClientContext.LoadDialog(buffer, 0, length);

                // Negative values, or a first plus count larger than the file's length in bytes,
                // reject the section. This also caps how far the table can grow. Example: first 0
                // and count 50 in a 40-byte file fails.
                if (firstElemnt < 0 || elements < 0 || (long)firstElemnt + elements > m_Reader.Length)
                {
                    return false;
                }

                // parse xref subsection contents
                EnsureXrefTableSize(firstElemnt + elements);
                for (int i = firstElemnt; i < firstElemnt + elements; i++)
                {
                    length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
                    if (keyword != NumberToken)
                    {
                        return false;
                    }
                    long storedOffset = (long)ClientContext.LoadDialog(buffer, 0, length);

                    length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
                    if (keyword != NumberToken)
                    {
                        return false;
                    }
                    int generationNumber = (int)ClientContext.LoadDialog(buffer, 0, length);
                    //following char is f or n.          f | n
                    length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);

                    // The usage character is the first byte of the third token of an entry line.
                    char usage = (char)(buffer[0]);
                    // A free entry with generation 65535 and offset 0 found at number 1 means the
                    // subsection was numbered from 1 instead of 0. It is stored at 0, and the
                    // following lines are renumbered 1, 2 and so on.
                    if (storedOffset == 0 && generationNumber == 65535 && usage == 'f' && i == 1)
                    {
                        //broken entry detected: put to index 0.
                        i = 0;
                    }

                    // Only empty slots are filled, so entries from sections parsed earlier in the
                    // chain keep precedence. The delta shifts every stored offset.
                    if (m_XrefTable[i] == null)
                    {
                        m_XrefTable[i] = new PdfXrefEntry(storedOffset + delta, generationNumber, usage);
                    }
                }
            } // end while(true)
            if (m_XrefTable == null || m_XrefTable.Length == 0)
                return false;

            // Expecting keyword 'trailer' 
            length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
            // After the entries, the trailer keyword must come, then the parentManager keyword
            // before the dictionary is parsed. Any other token fails the section.
            if (keyword != ImageResolver.parentFilter)
            {
                return false;
            }
            // Regular xref table is followed by 'trailer' keyword
            length = m_Parser.EnableToolbar.EnableForm(buffer, out keyword);
            if (keyword != ImageResolver.parentManager)
            {
                return false;
            }

            PdfCosDictionary trailerDictionary = m_Parser.LoadDialog(buffer, 0, 0);
            if (trailerDictionary == null)
            {
                return false;
            }
            //do not concat 2nd trailer with 1st! list.add() means it is trailer per section and is used later
            PdfCosStream stream = trailerDictionary.PublishEditor();
            // The trailer, converted by PublishEditor, is appended as its own list element rather
            // than merged with earlier trailers.
            m_CosObjects.Add(stream);

            return true;
        }

        // parses the xref streams i.e. xref entries embedded in a stream object content.
        internal bool HideActivity(byte[] buffer, int deltaOffset)
        {
            bool xrefsFound = false;

            // Parses the object at the current position. Anything other than a stream means this
            // offset holds no xref stream.
            PdfCosStream xrefStream = m_Parser.EnableForm(buffer, true, "") as PdfCosStream;

            if (xrefStream != null)
            {
                // The size is read under one key with a default of 0. A negative size, or one
                // larger than the file's length in bytes, is rejected before the table grows.
                int size = xrefStream.TestBookmark(PaneToken.SplitClient(26693), 0);

                if (size < 0 || size > m_Reader.Length)
                {
                    return false;
                }

                m_CosObjects.Add(xrefStream);

                //Get index lengths
                EnsureXrefTableSize(size);

                // The table is also grown to cover the xref stream's own object number, when that
                // number is smaller than the file length.
                if (xrefStream.CloseView >= m_XrefTable.Length && xrefStream.CloseView < m_Reader.Length) // allocate a larger XRef Table
                {
                    EnsureXrefTableSize(xrefStream.CloseView + 1);
                }

                xrefsFound = ViewTreeNode(xrefStream, size, deltaOffset);
            }

            return xrefsFound;
        }

        /// <summary>
        /// Decodes an xref stream's binary entries into the table. It uses the three field widths
        /// from its width array and either the whole range 0..size−1 or the subsections listed in
        /// an index array.
        /// </summary>
        internal bool ViewTreeNode(PdfCosStream xrefStream, int size, int deltaOffset)
        {
            bool xrefsFound = false;
            PdfCosArray wArray = xrefStream[PaneToken.SplitClient(13143)] as PdfCosArray;

            if (wArray != null)
            {
                int c1w = wArray.UpdateOutline(0);
                int c2w = wArray.UpdateOutline(1);
                int c3w = wArray.UpdateOutline(2);

                PdfBlockStream block = xrefStream.DecodedStream as PdfBlockStream;

                PdfCosArray indexArray = xrefStream[PaneToken.SplitClient(454115)] as PdfCosArray;

                if (indexArray == null)
                {
                    xrefsFound = RemovePackage(block, 0, size, c1w, c2w, c3w, deltaOffset);
                }
                else
                {
                    // The index array holds pairs of first number and count. The result reflects
                    // only the last pair, and RemovePackage always returns true, so any width
                    // array with at least one range yields true.
                    for (int i = 0; i < indexArray.Length; i += 2)
                    {
                        int firstEntryNumber = indexArray.UpdateOutline(i);
                        int entryCount = indexArray.UpdateOutline(i + 1);

                        xrefsFound = RemovePackage(block, firstEntryNumber, entryCount, c1w, c2w, c3w, deltaOffset);
                    }
                }
            }

            return xrefsFound;
        }

        /// <summary>
        /// Reads entryCount records of c1w + c2w + c3w big-endian bytes each. Example: widths 1, 2,
        /// 1 and bytes 01 00 1A 00 give type 1 ('n'), offset 26 and generation 0.
        /// </summary>
        internal bool RemovePackage(PdfBlockStream block, int firstEntryNumber, int entryCount, int c1w, int c2w, int c3w, int deltaOffset)
        {
            int j = 0;

            int c1 = 0;
            int c2 = 0;
            int c3 = 0;
            for (int i = firstEntryNumber; (i < firstEntryNumber + entryCount); i++)
            {
                c3 = c2 = c1 = 0;

                //Read c1w bytes
                j = 0;
                while (j < c1w)
                {
                    c1 = (c1 << 8) + block.ReadByte();
                    ++j;
                }

                j = 0;
                while (j < c2w)
                {
                    c2 = (c2 << 8) + block.ReadByte();
                    ++j;
                }

                j = 0;
                while (j < c3w)
                {
                    c3 = (c3 << 8) + block.ReadByte();
                    ++j;
                }

                // Every record consumes its bytes, but only in-range numbers with empty slots are
                // stored, so earlier sections keep precedence.
                if (i >= 0 && i < m_XrefTable.Length && m_XrefTable[i] == null)
                {
                    // A zero first width means every entry has type 1, so all entries are in-use
                    // file offsets.
                    int c1c = (c1w != 0) ? c1 : 1; // checking the first byte is optional.

                    char t;
                    switch (c1c)
                    {
                        case 2: t = 'o'; break;
                        case 1: t = 'n'; break;
                        case 0: t = 'f'; break;//for PDFs that deviate from the spec
                        // Any other type value is stored as '\0', which none of the switches in
                        // this class handle.
                        default: t = '\0'; break;

                    }
                    // Only 'n' offsets are shifted by the delta. For 'o' entries the second field
                    // is the container's object number, and in the PDF format the third field,
                    // stored here as generation, is the object's index in that container.
                    long offset = (c2w != 0) ? c2 : 0;
                    if (t == 'n')
                    {
                        offset += deltaOffset;
                    }
                    int generationNumber = (c3w != 0) ? c3 : 0;
                    m_XrefTable[i] = new PdfXrefEntry(offset, generationNumber, t);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the object for a reference, using the table's cache. On a cache miss it parses
        /// at the entry's offset, unpacks its object-stream container, or yields PdfCosNull for a
        /// free entry. It returns null for object 0, numbers outside the table and empty slots.
        /// valid false skips loading stream data.
        /// </summary>
        internal PdfCosObject DisconnectView(PdfCosIndirectReference reference, PdfSecurityHandler securityHandler, bool valid = true, string NamesCategoryName = "")
        {
            PdfCosObject value = null;

            // Holds streams parsed during this call whose data still has to be loaded before
            // returning.
            Dictionary<int, PdfCosStream> cosObjectStreams = new Dictionary<int, PdfCosStream>();

            long objNum = reference.ObjectNumber;
            if (objNum > 0 && objNum < m_XrefTable.Length)
            {
                PdfXrefEntry crossRef = m_XrefTable[objNum];

                if (crossRef != null)
                {
                    value = crossRef.ReferencedObject;
                    PdfCosStream cosStream = value as PdfCosStream;

                    // A cached stream flagged with LoadPartition is parsed again when valid is
                    // set.
                    bool cacheChanged = cosStream != null && cosStream.LoadPartition && valid;

                    if (value == null || cacheChanged)
                    {
                        switch (crossRef.Type)
                        {
                            case 'n':

                                long cos_offset = m_Reader.Seek(crossRef.Offset, SeekOrigin.Begin);

                                value = m_Parser.EnableForm(m_Buffer1, valid, NamesCategoryName);

                                PdfCosDictionaryContainer cosContainer = value as PdfCosDictionaryContainer;
                                if (cosContainer != null)
                                {
                                    // A parsed container records its file offset from the entry.
                                    cosContainer.FileOffset = crossRef.Offset;
                                }

                                PdfCosStream cosStream1 = value as PdfCosStream;

                                // A stream with a positive data offset and no data is queued only
                                // when valid is set.
                                if (cosStream1 != null && cosStream1.EditToolbar > 0 && cosStream1.InternalStream == null && valid)
                                {
                                    cosObjectStreams[(int)objNum] = cosStream1;
                                }

                                break;

                            case 'o':

                                // Resolves the container by its object number, unpacks all its
                                // members, and then reads this entry's cached object.
                                PdfCosIndirectReference containerReference = new PdfCosIndirectReference((int)crossRef.Offset, 0);
                                PdfCosStream cosObjectStremContainer = DisconnectView(containerReference, securityHandler) as PdfCosStream;
                                if (cosObjectStremContainer != null)
                                {
                                    LoadObjectStreamObjects(cosObjectStremContainer, (int)objNum);
                                    value = m_XrefTable[objNum].ReferencedObject;

                                    PdfCosDictionary dictionary = value as PdfCosDictionary;
                                    if (dictionary != null)
                                    {
                                        // A member dictionary is wrapped in a container numbered
                                        // with objNum and cached, so later resolutions return the
                                        // wrapper.
                                        PdfCosDictionaryContainer newContainer = new PdfCosDictionaryContainer(dictionary);
                                        newContainer.CloseView = objNum;
                                        newContainer.OriginalObjectNumber = objNum;
                                        m_XrefTable[objNum].ReferencedObject = newContainer;
                                        value = newContainer;
                                    }
                                }
                                break;

                            case 'f':
                                value = PdfCosNull.AllocatePane;
                                break;
                        }
                        // The result is cached even when it is null. An entry with an unknown type
                        // is therefore tried again on every call.
                        crossRef.ReferencedObject = value;
                    }
                }
            }

            if (cosObjectStreams.Count > 0)
            {
                // If we have a couple of uncompressed cosObjectStreams then load all of them.
                LoadDirectStreams(cosObjectStreams);
            }

            return value;
        }
        /// <summary>
        /// Unpacks an object stream. A header of object number and offset pairs comes first, and
        /// each object is parsed at first + offset. Example: header "12 0 13 45" with first 20 puts
        /// object 12 at 20 and object 13 at 65. The count and the first offset are read under fixed
        /// keys, defaulting to 0.
        /// </summary>
        private void LoadObjectStreamObjects(PdfCosStream cosObjectStremContainer, int objNum)
        {
            int objectCount = cosObjectStremContainer.TestBookmark(PaneToken.SplitClient(16535), 0);
            int first = cosObjectStremContainer.TestBookmark(PaneToken.SplitClient(453356), 0);

            int[] objectNumbers = new int[objectCount];
            int[] objectOffsets = new int[objectCount];

            PdfBlockStream objectStream = cosObjectStremContainer.DecodedStream as PdfBlockStream;
            Addin sParse = new Addin(objectStream);
            ImageResolver keyword = ImageResolver.lastNames;
            for (int j = 0; j < objectCount; j++)
            {
                int length = sParse.EnableToolbar.EnableForm(m_Buffer1, out keyword);
                // A token that is not numeric leaves the slot at 0, and that slot is skipped
                // below.
                if (keyword == NumberToken)
                {
                    objectNumbers[j] = (int)ClientContext.LoadDialog(m_Buffer1, 0, length);
                }
                length = sParse.EnableToolbar.EnableForm(m_Buffer1, out keyword);
                if (keyword == NumberToken)
                {
                    objectOffsets[j] = (int)ClientContext.LoadDialog(m_Buffer1, 0, length);
                }
            }

            for (int i = 0; i < objectCount; i++)
            {
                // Object numbers below 1 or outside the table are skipped.
                if (objectNumbers[i] >= 1 && objectNumbers[i] < m_XrefTable.Length)
                {
                    objectStream.Seek(first + objectOffsets[i], SeekOrigin.Begin);

                    PdfCosObject value = sParse.OpenAddin(m_Buffer1, objectNumbers[i]);

                    // A parsed object is stored only when the entry is an 'o' entry naming this
                    // container by its CloseView. Objects that the table assigns elsewhere are
                    // discarded. The container's CloseView must therefore equal its object number.
                    if (m_XrefTable[objectNumbers[i]] != null
                        && m_XrefTable[objectNumbers[i]].Type == 'o')
                    {
                        if (m_XrefTable[objectNumbers[i]].Offset == cosObjectStremContainer.CloseView)
                        {
                            m_XrefTable[objectNumbers[i]].ReferencedObject = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every reference inside every cached object, and inside pages created without an
        /// object number, with the resolved object or PdfCosNull. Objects resolved along the way
        /// are cached, so slots later in the loop are walked too.
        /// </summary>
        internal void GenerateAddin()
        {
            //Read objects from xrefTable, and resolve indirectReferences
            for (int i = 0; i < m_XrefTable.Length; i++)
            {
                if (m_XrefTable[i] != null)
                {
                    if (m_XrefTable[i].ReferencedObject != null)
                    {
                        switch (m_XrefTable[i].ReferencedObject.Type)
                        {
                            case PdfCosObjectType.Cos:
                            case PdfCosObjectType.Dictionary:
                                TestBookmark(m_XrefTable[i].ReferencedObject as PdfCosDictionary);
                                break;

                            case PdfCosObjectType.Array:
                                ValidateXrefEntries(m_XrefTable[i].ReferencedObject as PdfCosArray);
                                break;
                        }
                    }
                }
            }

            //Read objects from page collection or from pages tree root dictionary.
            for (int i = 0; i < m_PageCosDictionaries.Count; i++)
            {
                // An original number of 0 marks a page not present in the table, which the first
                // loop therefore never reached.
                if (m_PageCosDictionaries[i].OriginalObjectNumber == 0)//created by create page method
                {
                    TestBookmark(m_PageCosDictionaries[i]);
                }
            }
        }

        #region [resolve objects with indirect reference values]

        /// <summary>
        /// References are replaced one level, using PdfCosNull when one cannot be resolved. Nested
        /// direct dictionaries and arrays are walked recursively. A value that replaced a reference
        /// is not walked here.
        /// </summary>
        internal void TestBookmark(PdfCosDictionary dictionary)
        {
            string[] keys = dictionary.Keys;
            foreach (string key in keys)
            {
                switch (dictionary[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject value = DisconnectView(dictionary[key] as PdfCosIndirectReference, m_SecurityHandler);
                        if (value == null)
                        {
                            value = PdfCosNull.AllocatePane;
                        }
                        dictionary[key] = value;
                        break;

                    case PdfCosObjectType.Dictionary:
                        TestBookmark(dictionary[key] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        ValidateXrefEntries(dictionary[key] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// The array counterpart of TestBookmark, with the same replacement and recursion rules.
        /// </summary>
        private void ValidateXrefEntries(PdfCosArray array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                switch (array[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject value = DisconnectView(array[i] as PdfCosIndirectReference, m_SecurityHandler);
                        if (value == null)
                        {
                            value = PdfCosNull.AllocatePane;
                        }
                        array[i] = value;
                        break;

                    case PdfCosObjectType.Dictionary:
                        TestBookmark(array[i] as PdfCosDictionary);
                        break;

                    case PdfCosObjectType.Array:
                        ValidateXrefEntries(array[i] as PdfCosArray);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the page index of the first page whose original object number matches, or -1
        /// when none does.
        /// </summary>
        internal int BatchBuildMenuItem(long objectNumber)
        {
            return m_PageObjectNumbers.IndexOf(objectNumber);
        }

        /// <summary>
        /// Finds the leaf for pageIndex by descending the tree by page counts. It throws outside
        /// 0..m_PageCount−1.
        /// </summary>
        internal PdfCosDictionary ConnectAssembly(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= m_PageCount)
            {
                throw new ArgumentOutOfRangeException(PaneToken.SplitClient(486487));
            }

            PdfCosDictionary pageTree = m_PdfRoot[PdfNames.Pages] as PdfCosDictionary;

            int count = 0;

            return FindPageObject(pageTree, pageIndex, ref count);
        }

        /// <summary>
        /// count tracks the pages skipped so far. Example: the root has kids A with count 3 and B
        /// with count 2, and pageIndex is 4. A is skipped and count becomes 3. In B the first leaf
        /// counts 1, so count becomes 4. The second leaf matches.
        /// </summary>
        private PdfCosDictionary FindPageObject(PdfCosDictionary node, int pageIndex, ref int count)
        {
            // A node is a leaf when the value under one key equals one fixed value, or when it has
            // no Kids.
            if (node.BatchBuildMenuItem(PaneToken.SplitClient(24463), "") == PaneToken.SplitClient(455377) || node[PdfNames.Kids] == null)
            {
                if (pageIndex == count)
                {
                    return node;
                }
            }

            // Defaults to 1, so a leaf without a count occupies one index.
            int nodePageCount = node.TestBookmark(PaneToken.SplitClient(14248), 1);
            if (pageIndex >= count && pageIndex < (count + nodePageCount))
            {
                PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
                if (kids == null)
                {
                    PdfCosIndirectReference reference = node[PdfNames.Kids] as PdfCosIndirectReference;
                    if (reference != null)
                    {
                        kids = DisconnectView(reference, m_SecurityHandler) as PdfCosArray;
                    }
                }

                // Kids that cannot be resolved end the search for this subtree with null.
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
                            pageDict = DisconnectView(reference, m_SecurityHandler) as PdfCosDictionary;
                        }
                    }

                    pageDict = FindPageObject(pageDict, pageIndex, ref count);

                    if (pageDict != null)
                    {
                        return pageDict;
                    }
                }
            }
            else
            {
                // The index lies outside this subtree, so its pages are added to the running
                // count.
                count = count + nodePageCount;
            }
            return null;
        }


        // resolves indirect references inside the object graph
        internal void InsertIcon(PdfCosObject page, bool deref, bool loadStreams)
        {
            // Resolves every reference reachable from the start object, writing results back in
            // place. An explicit stack is used instead of recursion, so deep graphs do not grow
            // the call stack.
            Stack<PdfCosObject> itemsStack = new Stack<PdfCosObject>();

            itemsStack.Push(page);
            bool cachechanged = false;
            while (itemsStack.Count > 0)
            {
                PdfCosObject item = itemsStack.Pop();
                switch (item.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:

                        // With deref set, every container walked gets object number 0 and
                        // ConnectAssistant set to true.
                        if (item.Type == PdfCosObjectType.Cos && deref == true)
                        {
                            (item as PdfCosDictionaryContainer).CloseView = 0;
                            (item as PdfCosDictionaryContainer).ConnectAssistant = true;
                        }

                        PdfCosDictionary dic = item as PdfCosDictionary;

                        string[] keys = dic.Keys;

                        for (int i = 0; i < keys.Length; i++)
                        {
                            item = dic[keys[i]];

                            PdfCosObjectType t = item.Type;

                            // cachechanged starts from the value's ProcessIcon flag. An item so
                            // flagged is pushed even if it is not a dictionary or array.
                            cachechanged = item.ProcessIcon;

                            if (t == PdfCosObjectType.IndirectReference)
                            {
                                // loadStreams is passed as valid, so stream data is loaded only
                                // when it is set.
                                item = DisconnectView(item as PdfCosIndirectReference, m_SecurityHandler, loadStreams);
                                if (item != null)
                                {
                                    PdfCosObject original = dic[keys[i]];

                                    t = item.Type;

                                    dic[keys[i]] = item;

                                    // A container whose type value equals either of two fixed
                                    // values has its original reference restored and is not
                                    // walked. The walk therefore does not follow into objects of
                                    // those types.
                                    if (item.Type == PdfCosObjectType.Cos)
                                    {
                                        item = item as PdfCosDictionaryContainer;
                                        t = PdfCosObjectType.Dictionary;
                                        string filter = (item as PdfCosDictionary).BatchBuildMenuItem(PaneToken.SplitClient(24463), "");
                                        if (filter == PaneToken.SplitClient(455377) || filter == PaneToken.SplitClient(455430))
                                        {
                                            t = PdfCosObjectType.IndirectReference;
                                            dic[keys[i]] = original;
                                        }
                                    }

                                    cachechanged = item.ProcessIcon; //decrypted item
                                }
                            }

                            if ((t == PdfCosObjectType.Array
                             || t == PdfCosObjectType.Dictionary)
                              || cachechanged)
                            {
                                itemsStack.Push(item);
                            }
                        }
                        dic.ConnectAssistant = false;
                        break;

                    case PdfCosObjectType.Array:

                        PdfCosArray arr = item as PdfCosArray;
                        for (int i = 0; i < arr.Length; i++)
                        {
                            item = arr[i];

                            PdfCosObjectType t = item.Type;

                            if (t == PdfCosObjectType.IndirectReference)
                            {
                                item = DisconnectView(item as PdfCosIndirectReference, m_SecurityHandler, loadStreams);
                                if (item != null)
                                {
                                    // In arrays, a container is stored and walked only when its
                                    // type value differs from the first fixed value. Otherwise the
                                    // reference stays in place.
                                    if (item.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((item as PdfCosDictionary).BatchBuildMenuItem(PaneToken.SplitClient(24463), "") != PaneToken.SplitClient(455377))
                                        {
                                            arr[i] = item;
                                            t = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        t = item.Type;
                                        arr[i] = item;
                                    }
                                }
                            }

                            if ((t == PdfCosObjectType.Array
                               || t == PdfCosObjectType.Dictionary))
                            {
                                // An array that holds itself is not pushed again.
                                if (item != arr)
                                {
                                    itemsStack.Push(item);
                                }
                            }
                        }
                        arr.ConnectAssistant = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the table by scanning the file from offset, when no cross-reference data can be
        /// used. It records every object header it meets and collects trailers and xref-stream
        /// dictionaries, then decodes the stream entries into the slots the scan left empty. It
        /// always returns true.
        /// </summary>
        internal bool FormatWindow(long offset)
        {
            m_Reader.Position = offset;

            long positionAtStart = m_Reader.Position;

            int readBytes = m_Reader.Read(m_Buffer1, 0, 1024);

            m_Reader.Position = positionAtStart; // restore stream position

            byte[] pdfHeaderTag1 = new byte[] { 37, 80, 68, 70, 45 };//%PDF-
            int headerOffset = TeltanexConverter.SplitClient(m_Buffer1, 0, pdfHeaderTag1);
            if (headerOffset >= 0)
            {
                // When the header is found, scanning starts 8 bytes past it: the 5-byte tag plus
                // the 3 version bytes ReplaceDatabase reads.
                m_Reader.Position = positionAtStart + headerOffset + 8;
            }

            PdfCosObject Encrypt = null;
            PdfCosObject ID = null;
            PdfCosObject Root = null;
            PdfCosObject Info = null;
            PdfCosObject Prev = null;

            long tokenOffset = 0;
            long objectNumber = 0;
            long maxObjectNumber = 0;
            long generationNumber = 0;
            long objectOffset = 0;
            long numberOffset = 0;

            List<long[]> tempList = new List<long[]>();

            int symbol;

            ImageResolver keyword;

            do
            {
                tokenOffset = m_Reader.Position;
                symbol = m_Parser.EnableToolbar.EnableForm(m_Buffer1, out keyword);
                // The last two numeric tokens are kept as a rolling pair, together with the
                // earlier one's start offset.
                if (keyword == NumberToken)
                {
                    objectOffset = numberOffset;
                    objectNumber = generationNumber;
                    numberOffset = tokenOffset;
                    generationNumber = (int)ClientContext.LoadDialog(m_Buffer1, 0, symbol);
                }

                // On the logToken keyword the earlier number is taken as the object number, the
                // later as the generation, and the earlier number's offset as the object's offset.
                // Example: "12 0" followed by that keyword at offset 500 records object 12,
                // generation 0 at 500.
                if (keyword == ImageResolver.logToken)
                {
                    // Object numbers must be non-negative and below the file length in bytes.
                    if (objectNumber >= 0 && objectNumber < m_Reader.Length)
                    {
                        long[] temp = new long[] { objectNumber, generationNumber, objectOffset };
                        tempList.Add(temp);

                        if (objectNumber > maxObjectNumber)
                        {
                            maxObjectNumber = objectNumber;
                        }
                    }

                    // Reads the dictionary that follows. When its type equals the fixed type
                    // value, it is copied into a new stream trailer carrying the latest Root,
                    // Encrypt, Info, Prev and ID values and a Size of the highest object number
                    // plus one. The trailer is inserted first in the list.
                    PdfCosDictionary trailer = ReadObjectDictionary(ref Encrypt, ref ID);
                    if (trailer != null)
                    {
                        if (trailer.GetKeyValueAsString(PdfNames.Type, "") == PaneToken.SplitClient(458139))
                        {
                            if (trailer[PdfNames.Encrypt] != null)
                            {
                                Encrypt = trailer[PdfNames.Encrypt];
                            }
                            if (trailer[PdfNames.ID] != null)
                            {
                                ID = trailer[PdfNames.ID];
                            }

                            if (trailer[PdfNames.Root] != null)
                            {
                                Root = trailer[PdfNames.Root];

                            }
                            if (trailer[PdfNames.Info] != null)
                            {
                                Info = trailer[PdfNames.Info];
                            }
                            if (trailer[PdfNames.Prev] != null)
                            {
                                Prev = trailer[PdfNames.Prev];
                            }

                            PdfCosStream xrefkvp = new PdfCosStream(trailer.ReplaceFile);

                            xrefkvp[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);
                            PdfCosStream cosStream = trailer as PdfCosStream;
                            if (cosStream != null)
                            {
                                xrefkvp.InternalStream = cosStream.InternalStream;
                            }
                            xrefkvp[PdfNames.Root] = Root;
                            xrefkvp[PdfNames.Encrypt] = Encrypt;
                            xrefkvp[PdfNames.Info] = Info;
                            xrefkvp[PdfNames.Prev] = Prev;

                            xrefkvp[PdfNames.ID] = ID;

                            m_CosObjects.Insert(0, xrefkvp);
                        }
                    }
                }

                // The parentManager keyword at top level opens a trailer dictionary. Its non-null
                // entries override earlier ones, and a new trailer with those values is inserted
                // first in the list.
                if (keyword == ImageResolver.parentManager)
                {
                    PdfCosDictionary trailer = m_Parser.LoadDialog(m_Buffer1, 0, 0);

                    if (trailer[PdfNames.Encrypt] != null)
                    {
                        Encrypt = trailer[PdfNames.Encrypt];
                    }
                    if (trailer[PdfNames.ID] != null)
                    {
                        ID = trailer[PdfNames.ID];
                    }
                    if (trailer[PdfNames.Root] != null)
                    {
                        Root = trailer[PdfNames.Root];
                    }
                    if (trailer[PdfNames.Info] != null)
                    {
                        Info = trailer[PdfNames.Info];
                    }
                    if (trailer[PdfNames.Prev] != null)
                    {
                        Prev = trailer[PdfNames.Prev];
                    }

                    PdfCosDictionary xrefkvp = new PdfCosDictionary();

                    xrefkvp[PdfNames.Size] = new PdfCosNumber(maxObjectNumber + 1);

                    xrefkvp[PdfNames.Root] = Root;
                    xrefkvp[PdfNames.Encrypt] = Encrypt;
                    xrefkvp[PdfNames.Info] = Info;
                    xrefkvp[PdfNames.Prev] = Prev;

                    xrefkvp[PdfNames.ID] = ID;

                    //the latest trailer becomes the root trailer. Insert at 0.
                    m_CosObjects.Insert(0, xrefkvp);
                }

                // One byte is consumed after the managerList keyword before scanning continues.
                if (keyword == ImageResolver.managerList)
                {
                    m_Reader.ReadByte();
                }
            } while (keyword != ImageResolver.childLine);

            //set xref size

            EnsureXrefTableSize(maxObjectNumber + 1);

            //fill xref table

            for (int j = 0; j < tempList.Count; j++)
            {
                long[] curarr = tempList[j];
                objectNumber = curarr[0];
                generationNumber = curarr[1];
                objectOffset = curarr[2];

                // Headers are entered in file order, so a later object with the same number
                // overwrites an earlier one.
                m_XrefTable[objectNumber] = new PdfXrefEntry(objectOffset, (int)generationNumber, 'n');
            }

            //start crossreference table decryption

            for (int i = 0; i < m_CosObjects.Count; i++)
            {
                // Each stream trailer's entries are decoded with delta 0. ViewTreeNode fills only
                // empty slots, so objects found by the scan take precedence.
                PdfCosStream xrefStm = m_CosObjects[i] as PdfCosStream;

                if (xrefStm != null)
                {
                    int size = xrefStm.TestBookmark(PaneToken.SplitClient(26693), 0);

                    bool result = ViewTreeNode(xrefStm, size, 0);
                }
            }

            // Slot 0 is always set as a free entry; DisconnectView never resolves object 0 anyway.
            m_XrefTable[0] = new PdfXrefEntry(0, 65536, 'f');

            return true;
        }

        /// <summary>
        /// Parses the dictionary after an object header, updating the encryption and ID entries
        /// when its type equals the fixed type value. It then either rewinds to the next object, or
        /// skips to the stream keyword and reads or passes over the stream data. It throws when the
        /// dictionary opener leads to no dictionary.
        /// </summary>
        private PdfCosDictionary ReadObjectDictionary(ref PdfCosObject encrypt, ref PdfCosObject ID)
        {
            ImageResolver keyword;

            long streamLength = 0; long streamEndPosition = 0;

            PdfCosDictionary dictionary = null;

            string dictionaryType = null;

            m_Parser.EnableToolbar.EnableForm(m_Buffer1, out keyword);
            if (keyword == ImageResolver.parentManager)
            {
                dictionary = m_Parser.LoadDialog(m_Buffer1, 0, 0);

                if (dictionary == null)
                {
                    throw new PdfInvalidDataException(PaneToken.SplitClient(486508));
                }

                dictionaryType = dictionary.BatchBuildMenuItem(PaneToken.SplitClient(24463), "");

                if (dictionaryType == PaneToken.SplitClient(458139))
                {
                    //update trailer encryption & id
                    if (dictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = dictionary[PdfNames.Encrypt];
                    }
                    if (dictionary[PdfNames.ID] != null)
                    {
                        ID = dictionary[PdfNames.ID];
                    }
                }

                string filter = dictionary.BatchBuildMenuItem(PaneToken.SplitClient(439), "");

                // The stream length is read under one key with a default of 0. A zero length with
                // a referenced Length or a matching filter value becomes 1, so the data is still
                // measured below.
                streamLength = dictionary.TestBookmark(PaneToken.SplitClient(454410) ,0);

                if (streamLength == 0)
                {
                    if (dictionary[PdfNames.Length] is PdfCosIndirectReference || filter == PaneToken.SplitClient(12840))
                    {
                        streamLength = 1;//just not 0.
                    }
                }
            }

            long positionAtStreamData = m_Parser.AttachServer.Position;

            m_Parser.EnableToolbar.EnableForm(m_Buffer1, out keyword);
            // A numeric token right after the dictionary means the next object begins, so the
            // position is rewound and the dictionary is returned without stream data.
            if (keyword == NumberToken && dictionary != null)
            {
                m_Parser.AttachServer.Position = positionAtStreamData;
                return dictionary;
            }

            // Otherwise tokens are skipped until the wrapper keyword or one of the three ending
            // keywords.
            while (keyword != ImageResolver.wrapper && keyword != ImageResolver.urlSet && keyword != ImageResolver.managerList && keyword != ImageResolver.childLine)
            {
                m_Parser.EnableToolbar.EnableForm(m_Buffer1, out keyword);
            }

            if (keyword == ImageResolver.wrapper)
            {
                //sometimes stream contains only 'LF' and not 'CR'+'LF'

                int symbol = m_Reader.ReadByte();

                // After the wrapper keyword, one byte is consumed. A byte 13 followed by 10
                // consumes the 10 too, so the data starts right after either line ending.
                if (symbol == 13)
                {
                    symbol = m_Reader.Peek();

                    if (symbol == 10)
                    {
                        m_Reader.ReadByte();
                    }
                }

                streamEndPosition = m_Reader.Position;

                if (streamLength > 0)
                {
                    // For the fixed type value the declared bytes are copied into a new stream, so
                    // ViewTreeNode can decode its entries later.
                    if (dictionaryType == PaneToken.SplitClient(458139))
                    {
                        PdfCosStream stream = new PdfCosStream(dictionary.ReplaceFile);

                        byte[] data = new byte[streamLength];

                        m_Reader.Read(data, 0, data.Length);

                        PdfBlockStream blockStream = new PdfBlockStream();
                        blockStream.Write(data, 0, data.Length);
                        stream.InternalStream = blockStream;

                        dictionary = stream;
                    }
                    else
                    {
                        // Other streams are skipped by their declared length. When the expected
                        // nextPropStore keyword is missing there, the data is scanned instead.
                        m_Reader.Position = streamEndPosition + streamLength;

                        m_Parser.EnableToolbar.EnableForm(m_Buffer1, out keyword);
                        if (keyword != ImageResolver.nextPropStore)
                        {
                            m_Reader.Position = streamEndPosition;
                            #region Find stream end position

                            byte[] endstreamBytes = new byte[] { 101, 110, 100, 115, 116, 114, 101, 97, 109 };//'endstream'
                            byte[] endobjBytes = new byte[] { 101, 110, 100, 111, 98, 106 };//'endobj'
                            int tempLength = endobjBytes.Length;

                            int bytesRead = m_Reader.Read(m_Buffer1, 0, tempLength);

                            // A sliding window of 6 bytes, the endobj tag's length, is compared
                            // with both tags, so it matches the first six bytes of the endstream
                            // tag too. The scan stops at end of file or just past the match, where
                            // scanning continues.
                            while (!TeltanexConverter.UncheckTemplate(m_Buffer1, 0, endstreamBytes, 0, tempLength)
                                && !TeltanexConverter.UncheckTemplate(m_Buffer1, 0, endobjBytes, 0, tempLength))
                            {
                                symbol = m_Reader.ReadByte();
                                if (symbol == -1)
                                {
                                    break;
                                }

                                for (int i = 0; i < tempLength - 1; i++)
                                {
                                    m_Buffer1[i] = m_Buffer1[i + 1];
                                }

                                m_Buffer1[tempLength - 1] = (byte)symbol;
                            }

                            streamLength = m_Reader.Position - streamEndPosition - tempLength;
                            #endregion
                        }
                    }
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Rebuilds m_PdfRoot from the cached catalog in the table, after FormatWindow or any other
        /// path that has already loaded it. It needs the newest trailer's Root to be a reference
        /// with a table entry.
        /// </summary>
        internal void PrintToolbox()
        {
            PdfCosIndirectReference rootReference = m_CosObjects[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootReference != null)
            {
                PdfXrefEntry crossRef = m_XrefTable[rootReference.ObjectNumber];
                m_PdfRoot = new EmulatorContext(crossRef.ReferencedObject as PdfCosDictionary);
            }
        }
        #endregion
    }
}
