/*
 * Reads a PDF file's structure from a stream. It finds the cross-reference data, fills a table of
 * entries indexed by object number, sets up the security handler, and loads the catalog, page
 * tree, outlines, name trees and other catalog parts on demand. EnableSymbol, or the scanning
 * rebuild in ShowView, must run first, followed by RegisterView and SplitTextFile, which set the
 * catalog and the page count that the page methods rely on. Every indirect reference goes through
 * DeployVector, which parses an object once and caches it in its PdfXrefEntry. Many methods store
 * resolved objects in place of their references, so the object graph is changed while it is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Nothing in the class clears the trailer list, the page lists or the entry table, so loading
	/// a second stream into the same instance would mix its entries with the first one's.
	/// </summary>
	internal class RegistryOptions
	{
        /// <summary>
        /// Reader over the input stream that every header, cross-reference and object read goes
        /// through. Its position is shared state, so each method seeks before it reads instead of
        /// relying on where a previous call left it.
        /// </summary>
        private EditorStack childSession;
        /// <summary>
        /// Parser built over childSession. Callers seek to an object's offset and then call
        /// PrintPackage, and its result is stored as that object. DeleteSymbol gives the
        /// lower-level token reader used by the cross-reference and scanning code.
        /// </summary>
        private TextFileToken firstId;
        /// <summary>
        /// Security handler passed to every resolution. It starts as a DockingPaneProvider, which
        /// OpenDirectory treats as the case where no decryption applies, and ClearDatabase replaces
        /// it when trailer 0 has an Encrypt entry.
        /// </summary>
        private PdfSecurityHandler query;
        /// <summary>
        /// The three bytes that follow the header marker, read by RemoveTeltanex. Stays null when
        /// the marker is not found in the first 1024 bytes.
        /// </summary>
        private string windowEnabled;
        /// <summary>
        /// Offset parsed after the end-of-file marker by AttachAddin. It is -1 when the marker is
        /// missing, and it is where the chain of cross-reference sections starts.
        /// </summary>
        private long activeTimer;
        /// <summary>
        /// Set once the first cross-reference section has been classified. optionsList therefore
        /// keeps the kind of that first section and not the kind of sections reached later through
        /// Prev or XRefStm.
        /// </summary>
        private bool activeGenerator;
        /// <summary>
        /// True when the first section parsed was a cross-reference stream, false when it was a
        /// classic table. Exposed through TestBitmap.
        /// </summary>
        private bool optionsList;
        /// <summary>
        /// Trailer dictionaries. Index 0 supplies Root, Encrypt, ID and Info. NavigateTextFile
        /// appends as it follows Prev, so the newest section comes first. ShowView inserts at the
        /// front, so the last trailer in the file becomes index 0.
        /// </summary>
        private List<PdfCosDictionary> logEnabled;
        /// <summary>
        /// Catalog wrapper set by RegisterView or NavigateAspect. The catalog methods below
        /// dereference it without a null check, so one of those two must run first.
        /// </summary>
        private ConfigManager currentValues;
        /// <summary>
        /// Optional content properties dictionary loaded by GeneratePackage. Null when the catalog
        /// has none.
        /// </summary>
        private PdfCosDictionary previousLine;
        /// <summary>
        /// Interactive form dictionary loaded by JoinReference. Null when the catalog has none.
        /// </summary>
        private PdfCosDictionary log;
        /// <summary>
        /// Info dictionary loaded by BatchBuildProject. Null unless trailer 0 holds Info as a
        /// reference that resolves to a container.
        /// </summary>
        private PdfCosDictionaryContainer propStoreInstance;
        /// <summary>
        /// Entry table indexed by object number, grown only by CheckAssembly. Type is 'f', 'n' or
        /// 'o'. For 'n' entries Offset is a byte position. For 'o' entries Offset holds the object
        /// number of the containing object stream. ReferencedObject caches the parsed object, and
        /// null means not loaded yet.
        /// </summary>
        private PdfXrefEntry[] xrefEntries;
        /// <summary>
        /// Leaf page containers in document order, filled by BuildSymbol and HideView. SelectBitmap
        /// uses it as a fast lookup by page index before falling back to a tree walk.
        /// </summary>
        private List<PdfCosDictionaryContainer> colorInitialized;
        /// <summary>
        /// Original object numbers of leaf pages, in the order HideView and ProcessDevice reach
        /// them. NavigateReference maps an object number back to its position in this list.
        /// </summary>
        private List<long> userDataHeader;
        /// <summary>
        /// Page count taken from the root node's Count by SplitTextFile. All page index checks
        /// compare against it.
        /// </summary>
        private int lineList;
        /// <summary>
        /// Scratch buffer reused by every parsing call for tokens and small reads. Its contents
        /// only last until the next call that writes into it, so values are converted (for example
        /// with DomainLayout.BuildReference) before the next read.
        /// </summary>
        private byte[] currentGenerator = new byte[5242880];

        /// <summary>
        /// Only creates the reader, the parser and empty lists. xrefEntries stays null until a
        /// cross-reference section is parsed, so anything that touches the table must come after
        /// EnableSymbol or ShowView.
        /// </summary>
        internal RegistryOptions(Stream stream)
        {
            this.childSession = new EditorStack(stream);
            this.firstId = new TextFileToken(this.childSession);
            this.logEnabled = new List<PdfCosDictionary>();
            this.colorInitialized = new List<PdfCosDictionaryContainer>();
            this.userDataHeader = new List<long>();
        }

        /// <summary>
        /// Installs the security handler from trailer 0. The Encrypt entry, direct or indirect, is
        /// read with the no-op handler because no key exists yet. Its inner references are then
        /// resolved, and the dictionary is passed to OpenCondition with the first ID string as key
        /// and the password. Throws when no trailer has been parsed. Without an Encrypt entry, the
        /// no-op handler stays in place.
        /// </summary>
        internal void ClearDatabase(string password)
        {
            if (this.logEnabled.Count == 0)
            {
                throw new PdfInvalidDataException("PDF file does not contain any trailer objects.");
            }
            PdfCosDictionary pdfCosDictionary = null;
            // Reset before resolving, so the encryption dictionary is read without decryption even
            // if an earlier call had installed a real handler.
            this.query = new DockingPaneProvider();
            PdfCosIndirectReference pdfCosIndirectReference = this.logEnabled[0][PdfNames.Encrypt] as PdfCosIndirectReference;
            if (pdfCosIndirectReference != null)
            {
                pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
            }
            else
            {
                pdfCosDictionary = (this.logEnabled[0][PdfNames.Encrypt] as PdfCosDictionary);
            }
            if (pdfCosDictionary != null)
            {
                // Loads any indirect values inside the encryption dictionary with the same no-op
                // handler before OpenCondition reads them.
                this.DisableLine(pdfCosDictionary, false, true);
                byte[] key = null;
                PdfCosArray pdfCosArray = this.logEnabled[0][PdfNames.ID] as PdfCosArray;
                // The ID array must have at least two elements, although only the first is used. A
                // one-element or missing ID leaves the key null.
                if (pdfCosArray != null && pdfCosArray.Length > 1)
                {
                    key = (pdfCosArray[0] as PdfCosString).BinaryValue;
                }
                this.query = PdfStandardSecurityHandler.OpenCondition(pdfCosDictionary, key, password);
                // Gives the parser the same handler that query now holds, so the two stay in step.
                this.firstId.CheckAspect = this.query;
            }
        }

        /// <summary>
        /// Re-reads the encryption dictionary the way ClearDatabase does, but through FreeDisk,
        /// which also returns five byte arrays. It then runs one check on the first two arrays:
        /// ReduceConfig for type 1, TestBitmap for type 2. Returns true when Encrypt is not an
        /// indirect reference, when it does not resolve to a container, or for any other type
        /// value. An empty trailer list makes the indexer throw.
        /// </summary>
        internal bool ViewComponent(string password, int type)
        {
            bool result = true;
            this.query = new DockingPaneProvider();
            PdfCosIndirectReference pdfCosIndirectReference = this.logEnabled[0][PdfNames.Encrypt] as PdfCosIndirectReference;
            if (pdfCosIndirectReference != null)
            {
                PdfCosDictionaryContainer pdfCosDictionaryContainer = this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionaryContainer;
                if (pdfCosDictionaryContainer != null)
                {
                    this.DisableLine(pdfCosDictionaryContainer, false, true);
                    byte[] key = null;
                    PdfCosArray pdfCosArray = this.logEnabled[0][PdfNames.ID] as PdfCosArray;
                    if (pdfCosArray != null && pdfCosArray.Length > 1)
                    {
                        key = (pdfCosArray[0] as PdfCosString).BinaryValue;
                    }
                    byte[] firstValue, secondValue, thirdValue, fourthValue, fifthValue;
                    this.query = PdfStandardSecurityHandler.FreeDisk(pdfCosDictionaryContainer, key, password, out firstValue, out secondValue, out thirdValue, out fourthValue, out fifthValue);
                    // A type other than 1 or 2 keeps the result true, even though query has
                    // already been replaced by the handler from FreeDisk.
                    switch (type)
                    {
                    case 1:
                        result = (this.query as PdfStandardSecurityHandler).ReduceConfig(firstValue, secondValue);
                        break;
                    case 2:
                        result = (this.query as PdfStandardSecurityHandler).TestBitmap(firstValue, secondValue);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the catalog. Trailer 0's Root must be an indirect reference that resolves to a
        /// container, otherwise it throws. The ConfigManager wrapper takes the container's object
        /// number and file offset.
        /// </summary>
        internal void RegisterView()
        {
            if (!(this.logEnabled[0][PdfNames.Root] is PdfCosIndirectReference))
            {
                throw new PdfInvalidDataException("Root entry is missing in file trailer.");
            }
            PdfCosDictionaryContainer pdfCosDictionaryContainer = this.DeployVector((PdfCosIndirectReference)this.logEnabled[0][PdfNames.Root], this.query, true, "") as PdfCosDictionaryContainer;
            if (pdfCosDictionaryContainer == null)
            {
                throw new PdfInvalidDataException("Root object is missing in Pdf file.");
            }
            this.currentValues = new ConfigManager(pdfCosDictionaryContainer);
            this.currentValues.ReduceOutline = pdfCosDictionaryContainer.ReduceOutline;
            this.currentValues.OriginalObjectNumber = pdfCosDictionaryContainer.ReduceOutline;
            this.currentValues.FileOffset = pdfCosDictionaryContainer.FileOffset;
            // Stores the wrapper in the table under the container's ReduceOutline value, so later
            // resolutions of the Root reference return the same instance that currentValues holds.
            this.xrefEntries[pdfCosDictionaryContainer.ReduceOutline].ReferencedObject = this.currentValues;
        }

        /// <summary>
        /// Loads optional content: OCProperties from the catalog, then its D dictionary, then D's
        /// ON, OFF and Locked arrays. Each indirect value that resolves to the expected type is
        /// written back in place of its reference. A missing value or one of another type is left
        /// alone. OCProperties itself is kept in previousLine but is not written back into the
        /// catalog.
        /// </summary>
        internal void GeneratePackage()
        {
            this.previousLine = (this.currentValues[PdfNames.OCProperties] as PdfCosDictionary);
            if (this.previousLine == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    this.previousLine = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                }
            }
            if (this.previousLine != null)
            {
                PdfCosDictionary pdfCosDictionary = this.previousLine[PdfNames.D] as PdfCosDictionary;
                if (pdfCosDictionary == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = this.previousLine[PdfNames.D] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference2 != null)
                    {
                        pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                        if (pdfCosDictionary != null)
                        {
                            this.previousLine[PdfNames.D] = pdfCosDictionary;
                        }
                    }
                }
                if (pdfCosDictionary != null)
                {
                    PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.ON] as PdfCosArray;
                    if (pdfCosArray == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary[PdfNames.ON] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference3 != null)
                        {
                            pdfCosArray = (this.DeployVector(pdfCosIndirectReference3, this.query, true, "") as PdfCosArray);
                            if (pdfCosArray != null)
                            {
                                pdfCosDictionary[PdfNames.ON] = pdfCosArray;
                            }
                        }
                    }
                    PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.OFF] as PdfCosArray;
                    if (pdfCosArray2 == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary[PdfNames.OFF] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference4 != null)
                        {
                            pdfCosArray2 = (this.DeployVector(pdfCosIndirectReference4, this.query, true, "") as PdfCosArray);
                            if (pdfCosArray2 != null)
                            {
                                pdfCosDictionary[PdfNames.OFF] = pdfCosArray2;
                            }
                        }
                    }
                    PdfCosArray pdfCosArray3 = pdfCosDictionary[PdfNames.Locked] as PdfCosArray;
                    if (pdfCosArray3 == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference5 = pdfCosDictionary[PdfNames.Locked] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference5 != null)
                        {
                            pdfCosArray3 = (this.DeployVector(pdfCosIndirectReference5, this.query, true, "") as PdfCosArray);
                            if (pdfCosArray3 != null)
                            {
                                pdfCosDictionary[PdfNames.Locked] = pdfCosArray3;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the interactive form the same way. AcroForm goes into log, its DR dictionary and
        /// DR's Font dictionary are inlined, and Font is resolved deeply with DisableLine so every
        /// font object under it is loaded. Missing levels end the method quietly.
        /// </summary>
        internal void JoinReference()
        {
            this.log = (this.currentValues[PdfNames.AcroForm] as PdfCosDictionary);
            if (this.log == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    this.log = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                }
            }
            if (this.log != null)
            {
                PdfCosDictionary pdfCosDictionary = this.log[PdfNames.DR] as PdfCosDictionary;
                if (pdfCosDictionary == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = this.log[PdfNames.DR] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference2 != null)
                    {
                        pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                        if (pdfCosDictionary != null)
                        {
                            this.log[PdfNames.DR] = pdfCosDictionary;
                        }
                    }
                }
                if (pdfCosDictionary != null)
                {
                    PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Font] as PdfCosDictionary;
                    if (pdfCosDictionary2 == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary[PdfNames.Font] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference3 != null)
                        {
                            pdfCosDictionary2 = (this.DeployVector(pdfCosIndirectReference3, this.query, true, "") as PdfCosDictionary);
                            if (pdfCosDictionary2 != null)
                            {
                                pdfCosDictionary[PdfNames.Font] = pdfCosDictionary2;
                            }
                        }
                    }
                    if (pdfCosDictionary2 != null)
                    {
                        this.DisableLine(pdfCosDictionary2, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// A direct Info dictionary, or a reference that resolves to anything other than a
        /// container, leaves propStoreInstance null.
        /// </summary>
        internal void BatchBuildProject()
        {
            if (this.logEnabled[0][PdfNames.Info] is PdfCosIndirectReference)
            {
                this.propStoreInstance = (this.DeployVector((PdfCosIndirectReference)this.logEnabled[0][PdfNames.Info], this.query, true, "") as PdfCosDictionaryContainer);
            }
        }

        /// <summary>
        /// Makes two passes over the page tree. Pages must already be a dictionary, which
        /// SplitTextFile ensures. BuildSymbol inlines intermediate nodes. Its page list is then
        /// cleared, and HideView rebuilds it together with the object-number list, dropping kids
        /// that do not resolve.
        /// </summary>
        internal void SaveDockingPane()
        {
            PdfCosDictionary visitedObjects = this.currentValues[PdfNames.Pages] as PdfCosDictionary;
            this.BuildSymbol(visitedObjects);
            this.colorInitialized.Clear();
            this.HideView(visitedObjects);
        }

        /// <summary>
        /// Resolves the page tree root and replaces the catalog's Pages reference with a container.
        /// A plain dictionary is wrapped and given the reference's object number. A container is
        /// used as is. Any other result, or a Pages entry that is not a reference, throws, so a
        /// second call after the replacement also throws. Example: Count 12 sets the page count to
        /// 12. A missing Count gives 0, and then every page index is rejected.
        /// </summary>
        internal PdfCosDictionary SplitTextFile()
        {
            if (!(this.currentValues[PdfNames.Pages] is PdfCosIndirectReference))
            {
                throw new PdfInvalidDataException("Pages entry is missing in document catalog.");
            }
            PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
            PdfCosObject pdfCosObject = this.DeployVector((PdfCosIndirectReference)this.currentValues[PdfNames.Pages], this.query, true, "");
            if (pdfCosObject == null || (pdfCosObject.Type != PdfCosObjectType.Dictionary && pdfCosObject.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException("Pages object is missing in Pdf file.");
            }
            if (pdfCosObject.Type == PdfCosObjectType.Dictionary)
            {
                pdfCosDictionaryContainer = new PdfCosDictionaryContainer((PdfCosDictionary)pdfCosObject);
                pdfCosDictionaryContainer.ReduceOutline = (long)((PdfCosIndirectReference)this.currentValues[PdfNames.Pages]).ObjectNumber;
                pdfCosDictionaryContainer.OriginalObjectNumber = (long)((PdfCosIndirectReference)this.currentValues[PdfNames.Pages]).ObjectNumber;
            }
            else
            {
                pdfCosDictionaryContainer = (pdfCosObject as PdfCosDictionaryContainer);
            }
            this.currentValues[PdfNames.Pages] = pdfCosDictionaryContainer;
            // An indirect Count is resolved and stored first so GenerateClient can read it as a
            // number.
            if (pdfCosDictionaryContainer[PdfNames.Count] != null && pdfCosDictionaryContainer[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
            {
                PdfCosObject value = this.DeployVector(pdfCosDictionaryContainer[PdfNames.Count] as PdfCosIndirectReference, this.query, true, "");
                pdfCosDictionaryContainer[PdfNames.Count] = value;
            }
            this.lineList = pdfCosDictionaryContainer.GenerateClient("/Count", 0);
            return pdfCosDictionaryContainer;
        }

        /// <summary>
        /// Walks intermediate page tree nodes. When the Kids length differs from the node's Count,
        /// each indirect kid that resolves to a dictionary is inlined and visited in turn. When
        /// they match, every direct dictionary kid is taken as a page and added to
        /// colorInitialized, wrapped in a container if needed. Example: Count 3 with three direct
        /// kids collects all three, while Count 10 with two kids descends into both. In the
        /// matching case, indirect kids are neither resolved nor collected.
        /// </summary>
        private void BuildSymbol(PdfCosDictionary visitedObjects)
        {
            // Returns early on a node that already carries the marker. This keeps a cycle in Kids
            // from recursing forever.
            if (visitedObjects["/Visited"] != null)
            {
                return;
            }
            // Sets the marker before descending. PdfCosNull.UpdateAction is used only as a
            // non-null value.
            visitedObjects["/Visited"] = PdfCosNull.UpdateAction;
            PdfCosArray pdfCosArray = visitedObjects[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = visitedObjects[PdfNames.Kids] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosArray = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosArray);
                }
            }
            // Count defaults to 0, so a node without Count that has any kids takes the descending
            // branch.
            int num = visitedObjects.GenerateClient("/Count", 0);
            if (pdfCosArray != null)
            {
                if (pdfCosArray.Length != num)
                {
                    for (int i = 0; i < pdfCosArray.Length; i++)
                    {
                        if (pdfCosArray[i] is PdfCosIndirectReference)
                        {
                            PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
                            PdfCosDictionary pdfCosDictionary = this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary;
                            if (pdfCosDictionary != null)
                            {
                                pdfCosArray[i] = pdfCosDictionary;
                                this.BuildSymbol(pdfCosDictionary);
                            }
                        }
                    }
                    pdfCosArray.FreeDisk = false;
                }
                else
                {
                    for (int j = 0; j < pdfCosArray.Length; j++)
                    {
                        if (pdfCosArray[j] is PdfCosDictionary)
                        {
                            PdfCosDictionary pdfCosDictionary2 = pdfCosArray[j] as PdfCosDictionary;
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosDictionary2 as PdfCosDictionaryContainer;
                            if (pdfCosDictionaryContainer == null)
                            {
                                pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosDictionary2);
                            }
                            this.colorInitialized.Add(pdfCosDictionaryContainer);
                        }
                    }
                }
            }
            // Called with the marker key before leaving. HideView and the other walks test the
            // same key on entry.
            visitedObjects.TestPartition("/Visited");
            visitedObjects.FreeDisk = false;
        }

        /// <summary>
        /// Collects leaf pages in document order. Each kid is resolved, inlined when it is a
        /// dictionary, and visited. A kid that does not resolve to a dictionary is removed, and
        /// every ancestor's Count is lowered by one. A node without Kids is a page: it is wrapped
        /// when needed, appended to colorInitialized, and its original object number is appended to
        /// userDataHeader.
        /// </summary>
        internal void HideView(PdfCosDictionary visitedObjects)
        {
            if (visitedObjects["/Visited"] != null)
            {
                return;
            }
            // Becomes true only when a plain leaf dictionary was swapped for its wrapper inside
            // the parent's Kids. In that case the original dictionary, no longer in the tree, gets
            // FreeDisk true at the end.
            bool freeDisk = false;
            visitedObjects["/Visited"] = PdfCosNull.UpdateAction;
            PdfCosArray pdfCosArray = visitedObjects[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = visitedObjects[PdfNames.Kids] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosArray = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosArray);
                }
            }
            PdfCosIndirectReference pdfCosIndirectReference2 = visitedObjects[PdfNames.Parent] as PdfCosIndirectReference;
            if (pdfCosIndirectReference2 != null)
            {
                // An indirect Parent is replaced by its target. SortNode, SearchStore and
                // ConnectDirectory then walk Parent as dictionaries. The target is stored even
                // when it is not a dictionary.
                visitedObjects[PdfNames.Parent] = this.DeployVector(pdfCosIndirectReference2, this.query, true, "");
            }
            if (pdfCosArray != null)
            {
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    PdfCosDictionary pdfCosDictionary = pdfCosArray[i] as PdfCosDictionary;
                    if (pdfCosDictionary == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosArray[i] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference3 != null)
                        {
                            pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference3, this.query, true, "") as PdfCosDictionary);
                        }
                    }
                    if (pdfCosDictionary != null)
                    {
                        pdfCosArray[i] = pdfCosDictionary;
                        this.HideView(pdfCosDictionary);
                    }
                    else
                    {
                        // Removing the element and stepping i back makes the loop look next at the
                        // element that slid into this slot.
                        pdfCosArray.RemoveAt(i);
                        i--;
                        PdfCosDictionary pdfCosDictionary2 = visitedObjects;
                        PdfCosDictionary value = visitedObjects;
                        // Walks from this node up through Parent links, resolving indirect
                        // parents, and lowers every Count that is not zero. Example: removing one
                        // kid under a node with Count 5 whose parent has Count 12 leaves 4 and 11.
                        // A Count of 0 stays 0.
                        while (pdfCosDictionary2 != null)
                        {
                            int num = pdfCosDictionary2.GenerateClient(PdfNames.Count, 0);
                            if (num != 0)
                            {
                                num--;
                                pdfCosDictionary2[PdfNames.Count] = new PdfCosNumber((double)num);
                            }
                            value = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
                            if (value == null)
                            {
                                PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary2[PdfNames.Parent] as PdfCosIndirectReference;
                                if (pdfCosIndirectReference4 != null)
                                {
                                    value = (this.DeployVector(pdfCosIndirectReference4, this.query, true, "") as PdfCosDictionary);
                                }
                            }
                            pdfCosDictionary2 = value;
                        }
                    }
                }
                pdfCosArray.FreeDisk = false;
            }
            else
            {
                PdfCosDictionaryContainer pdfCosDictionaryContainer = visitedObjects as PdfCosDictionaryContainer;
                if (pdfCosDictionaryContainer == null)
                {
                    pdfCosDictionaryContainer = new PdfCosDictionaryContainer(visitedObjects);
                    // Only a parent that is already a container is checked. Its Kids holds this
                    // very dictionary only when the parent inlined it. The slot is then switched
                    // to the wrapper, so the tree and the page list share one object.
                    PdfCosDictionaryContainer pdfCosDictionaryContainer2 = pdfCosDictionaryContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
                    if (pdfCosDictionaryContainer2 != null)
                    {
                        PdfCosArray pdfCosArray2 = pdfCosDictionaryContainer2[PdfNames.Kids] as PdfCosArray;
                        if (pdfCosArray2 != null)
                        {
                            int num2 = pdfCosArray2.IndexOf(visitedObjects);
                            if (num2 != -1)
                            {
                                pdfCosArray2[num2] = pdfCosDictionaryContainer;
                                // Clears the marker key on the wrapper as well; the original
                                // dictionary is cleared below.
                                pdfCosDictionaryContainer.TestPartition("/Visited");
                                freeDisk = true;
                            }
                        }
                    }
                }
                this.colorInitialized.Add(pdfCosDictionaryContainer);
                if (pdfCosDictionaryContainer != null)
                {
                    this.userDataHeader.Add(pdfCosDictionaryContainer.OriginalObjectNumber);
                }
            }
            visitedObjects.TestPartition("/Visited");
            visitedObjects.FreeDisk = freeDisk;
        }

        /// <summary>
        /// Starts at the catalog's Pages entry. Pages must already be a dictionary (see
        /// SplitTextFile), otherwise the walk receives null.
        /// </summary>
        internal void ProcessDevice()
        {
            PdfCosDictionary visitedObjects = this.currentValues[PdfNames.Pages] as PdfCosDictionary;
            this.ProcessDevice(visitedObjects);
        }

        /// <summary>
        /// Visits the root's kids like HideView, inlining each dictionary kid and handing it to
        /// HideView, which collects the pages. Unlike HideView, kids that do not resolve are
        /// skipped instead of removed, and no Count is changed. When the root has no Kids, the root
        /// itself is the single page and must already be a container for the cast.
        /// </summary>
        private void ProcessDevice(PdfCosDictionary visitedObjects)
        {
            if (visitedObjects["/Visited"] != null)
            {
                return;
            }
            visitedObjects["/Visited"] = PdfCosNull.UpdateAction;
            PdfCosArray pdfCosArray = visitedObjects[PdfNames.Kids] as PdfCosArray;
            if (pdfCosArray == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = visitedObjects[PdfNames.Kids] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosArray = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosArray);
                }
            }
            if (pdfCosArray != null)
            {
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    PdfCosDictionary pdfCosDictionary = pdfCosArray[i] as PdfCosDictionary;
                    if (pdfCosDictionary == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference2 != null)
                        {
                            pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                        }
                    }
                    if (pdfCosDictionary != null)
                    {
                        pdfCosArray[i] = pdfCosDictionary;
                        this.HideView(pdfCosDictionary);
                    }
                }
                pdfCosArray.FreeDisk = false;
            }
            else
            {
                // Only the object number is recorded here; the root is not added to
                // colorInitialized.
                this.userDataHeader.Add(((PdfCosDictionaryContainer)visitedObjects).OriginalObjectNumber);
            }
            visitedObjects.TestPartition("/Visited");
            visitedObjects.FreeDisk = false;
        }

        /// <summary>
        /// Loads every table entry that is not yet cached. 'f' entries get the null object. 'n'
        /// entries are parsed at their offset. 'o' entries load the object stream named by their
        /// Offset and let LoadActivity fill all of that stream's members. Entries of any other type
        /// stay null.
        /// </summary>
        internal void OrderConnection()
        {
            for (int i = 0; i < this.xrefEntries.Length; i++)
            {
                if (this.xrefEntries[i] != null && this.xrefEntries[i].ReferencedObject == null)
                {
                    char type = this.xrefEntries[i].Type;
                    if (type != 'f')
                    {
                        if (type != 'n')
                        {
                            if (type == 'o')
                            {
                                // Generation 0 is used because only the object number identifies
                                // the containing stream in the table.
                                PdfCosIndirectReference pdfCosIndirectReference = new PdfCosIndirectReference((int)this.xrefEntries[i].Offset, 0);
                                PdfCosStream pdfCosStream = this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosStream;
                                if (pdfCosStream != null)
                                {
                                    this.LoadActivity(pdfCosStream, i);
                                }
                            }
                        }
                        else
                        {
                            this.childSession.Seek(this.xrefEntries[i].Offset, SeekOrigin.Begin);
                            this.xrefEntries[i].ReferencedObject = this.firstId.PrintPackage(this.currentGenerator, true, "");
                            PdfCosStream pdfCosStream2 = this.xrefEntries[i].ReferencedObject as PdfCosStream;
                            // Stream data is read here only for parsed 'n' streams that have a
                            // data start but no data yet, and only when Length is an indirect
                            // reference.
                            if (pdfCosStream2 != null && pdfCosStream2.UnregisterVector > 0L && pdfCosStream2.InternalStream == null)
                            {
                                PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosStream2[PdfNames.Length] as PdfCosIndirectReference;
                                if (pdfCosIndirectReference2 != null)
                                {
                                    // When the Length reference does not resolve to a number, the
                                    // length falls back to Width × Height × 3. For example, 200 ×
                                    // 100 gives 60000 bytes. A missing Width or Height gives 0.
                                    PdfCosNumber pdfCosNumber = this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosNumber;
                                    if (pdfCosNumber == null)
                                    {
                                        int num = pdfCosStream2.GenerateClient(PdfNames.Width, 0);
                                        int num2 = pdfCosStream2.GenerateClient(PdfNames.Height, 0);
                                        pdfCosNumber = new PdfCosNumber((double)(num * num2 * 3));
                                    }
                                    // Seeks to the data start (UnregisterVector), then ExitOutline
                                    // reads count bytes. It is given the object's number,
                                    // generation and the current handler.
                                    this.childSession.Seek(pdfCosStream2.UnregisterVector, SeekOrigin.Begin);
                                    int count = (int)pdfCosNumber.Value;
                                    pdfCosStream2.InternalStream = this.firstId.ExitOutline(count, (int)pdfCosStream2.ReduceOutline, (int)pdfCosStream2.SequenceNumber, this.query, this.currentGenerator);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.xrefEntries[i].ReferencedObject = PdfCosNull.UpdateAction;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same full load as OrderConnection, with two differences. A parsed 'n'
        /// stream whose data is missing or empty is queued by table index and passed to
        /// OpenDirectory, which measures the data from neighbouring offsets. For an 'o' entry whose
        /// container stream has no data yet, the data is read with a resolved indirect Length
        /// before LoadActivity runs. All queued streams are handled in one OpenDirectory call at
        /// the end.
        /// </summary>
        internal void CloneControl()
        {
            Dictionary<int, PdfCosStream> dictionary = new Dictionary<int, PdfCosStream>();
            for (int i = 0; i < this.xrefEntries.Length; i++)
            {
                if (this.xrefEntries[i] != null && this.xrefEntries[i].ReferencedObject == null)
                {
                    char type = this.xrefEntries[i].Type;
                    if (type != 'f')
                    {
                        if (type != 'n')
                        {
                            if (type == 'o')
                            {
                                PdfCosIndirectReference pdfCosIndirectReference = new PdfCosIndirectReference((int)this.xrefEntries[i].Offset, 0);
                                PdfCosStream pdfCosStream = this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosStream;
                                if (pdfCosStream != null)
                                {
                                    if (pdfCosStream.InternalStream == null)
                                    {
                                        PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosStream[PdfNames.Length] as PdfCosIndirectReference;
                                        if (pdfCosIndirectReference2 != null)
                                        {
                                            PdfCosNumber pdfCosNumber = this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosNumber;
                                            if (pdfCosNumber != null)
                                            {
                                                this.childSession.Seek(pdfCosStream.UnregisterVector, SeekOrigin.Begin);
                                                int count = (int)pdfCosNumber.Value;
                                                pdfCosStream.InternalStream = this.firstId.ExitOutline(count, (int)pdfCosStream.ReduceOutline, (int)pdfCosStream.SequenceNumber, this.query, this.currentGenerator);
                                                // The data has just been read, so any queued item
                                                // keyed by this stream's original object number is
                                                // dropped.
                                                dictionary.Remove((int)pdfCosStream.OriginalObjectNumber);
                                            }
                                        }
                                    }
                                    // Members are only loaded when the container stream has data;
                                    // a stream still without data is skipped.
                                    if (pdfCosStream.InternalStream != null)
                                    {
                                        this.LoadActivity(pdfCosStream, i);
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.childSession.Seek(this.xrefEntries[i].Offset, SeekOrigin.Begin);
                            this.xrefEntries[i].ReferencedObject = this.firstId.PrintPackage(this.currentGenerator, true, "");
                            PdfCosStream pdfCosStream2 = this.xrefEntries[i].ReferencedObject as PdfCosStream;
                            if (pdfCosStream2 != null && pdfCosStream2.UnregisterVector > 0L && (pdfCosStream2.InternalStream == null || pdfCosStream2.InternalStream.Length == 0L))
                            {
                                dictionary[i] = pdfCosStream2;
                            }
                        }
                    }
                    else
                    {
                        this.xrefEntries[i].ReferencedObject = PdfCosNull.UpdateAction;
                    }
                }
            }
            if (dictionary.Count > 0)
            {
                this.OpenDirectory(dictionary);
            }
        }

        /// <summary>
        /// Reads the data of streams whose declared Length is missing or unreliable. The gap from a
        /// stream's data start to the next larger entry offset, or to the end of the file, bounds
        /// the data. The gap is used when Length is 0, or when it still exceeds Length by more than
        /// 8 after the 18 characters of trailing keywords are subtracted. Example: data at 1000,
        /// next object at 1200, Length 100. The gap is 200 − 18 = 182, which is greater than 108,
        /// so 182 bytes are read and then trimmed.
        /// </summary>
        private void OpenDirectory(Dictionary<int, PdfCosStream> offsets)
        {
            // Sorted offsets of all entries, with zeros for empty slots. Used to find the object
            // that follows each stream.
            long[] array = this.SplitPath();
            foreach (KeyValuePair<int, PdfCosStream> keyValuePair in offsets)
            {
                int key = keyValuePair.Key;
                PdfCosStream value = keyValuePair.Value;
                // Subtype is read because an image stream with Length 0 takes the gap as its
                // length but skips the trimming path. The whole gap is then read through the
                // current handler.
                string a = value.LoadActivity("/Subtype", "");
                PdfCosNumber pdfCosNumber = null;
                PdfCosIndirectReference pdfCosIndirectReference = value[PdfNames.Length] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosNumber = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosNumber);
                }
                else
                {
                    pdfCosNumber = (value[PdfNames.Length] as PdfCosNumber);
                }
                if (pdfCosNumber == null)
                {
                    pdfCosNumber = new PdfCosNumber(0.0);
                }
                bool flag = false;
                this.childSession.Seek(value.UnregisterVector, SeekOrigin.Begin);
                int num = (int)pdfCosNumber.Value;
                int num2 = 0;
                long offset = this.xrefEntries[key].Offset;
                // IndexOf finds the first equal offset, and the loop skips duplicates so num3
                // lands on the next larger one. If no larger offset exists, the file length bounds
                // the data. If the object's own offset is not found, the gap stays 0.
                int num3 = Array.IndexOf<long>(array, offset);
                if (num3 != -1)
                {
                    while (num3 < array.Length && array[num3] == offset)
                    {
                        num3++;
                    }
                    if (num3 == array.Length)
                    {
                        num2 = (int)(this.firstId.ToggleDockingPane.Length - value.UnregisterVector);
                    }
                    else
                    {
                        num2 = (int)(array[num3] - value.UnregisterVector);
                    }
                    if (num == 0)
                    {
                        num = num2;
                        flag = true;
                    }
                }
                bool flag2 = a != "/Image" && flag;
                if (num > 0)
                {
                    // Leaves room for the keyword text between the stream data and the next
                    // object, which is 18 characters.
                    num2 -= "\nendobj\nendstream\n".Length;
                    // A gap more than 8 bytes longer than the declared Length means Length is
                    // taken as wrong, and the larger gap is read and trimmed instead.
                    if (num2 > num + 8)
                    {
                        flag2 = true;
                        num = num2;
                    }
                    // A remaining gap of exactly 0 gives an empty stream. Any other value, even a
                    // negative one, goes on to read num bytes.
                    if (num2 != 0)
                    {
                        if (flag2)
                        {
                            // Read with a fresh DockingPaneProvider so the bytes stay raw while
                            // the end marker is searched for. Decryption is applied afterwards,
                            // only to the trimmed data.
                            value.InternalStream = this.firstId.ExitOutline(num, (int)value.ReduceOutline, (int)value.SequenceNumber, new DockingPaneProvider(), this.currentGenerator);
                            byte[] array2 = new byte[]
                            {
                                101,
                                110,
                                100,
                                115,
                                116,
                                114,
                                101,
                                97,
                                109
                            };
                            byte[] array3 = new byte[array2.Length];
                            // Searches backward from the last position where the nine-byte marker
                            // can start, down to position 1; position 0 is never tested. On a
                            // match the stream is cut there, dropping the marker and everything
                            // after it. Without a match, only a stream of 21 bytes or fewer is
                            // emptied, and a longer one keeps the whole read.
                            if (value.InternalStream.Length > (long)array2.Length)
                            {
                                long num4 = value.InternalStream.Length - (long)array2.Length;
                                while (num4 > 0L)
                                {
                                    value.InternalStream.Position = num4;
                                    value.InternalStream.Read(array3, 0, array3.Length);
                                    if (BitmapLayout.CleanOptions(array2, 0, array3, 0, array2.Length))
                                    {
                                        break;
                                    }
                                    num4 -= 1L;
                                }
                                if (num4 > 0L)
                                {
                                    value.InternalStream.SetLength(num4);
                                }
                                else if (value.InternalStream.Length <= 21L)
                                {
                                    value.InternalStream.SetLength(0L);
                                }
                            }
                            else
                            {
                                value.InternalStream.SetLength(0L);
                            }
                            // Decrypts through the current handler only when something is left and
                            // the handler is not the no-op type.
                            if (value.InternalStream.Length > 0L && !(this.query is DockingPaneProvider))
                            {
                                value.InternalStream = (this.query.HideView(value.InternalStream, (int)value.ReduceOutline, (int)value.SequenceNumber) as PdfStream);
                            }
                        }
                        else
                        {
                            // Length is trusted here, so the bytes are read through ExitOutline
                            // with the current handler.
                            value.InternalStream = this.firstId.ExitOutline(num, (int)value.ReduceOutline, (int)value.SequenceNumber, this.query, this.currentGenerator);
                        }
                    }
                    else
                    {
                        // No usable length remains, so the stream gets an empty PdfBlockStream
                        // instead of null.
                        value.InternalStream = new PdfBlockStream();
                    }
                }
                else
                {
                    value.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Copies every entry's Offset into an array the size of the table and sorts it. Empty
        /// slots leave 0, so zeros gather at the front.
        /// </summary>
        private long[] SplitPath()
        {
            long[] array = new long[this.xrefEntries.Length];
            for (int i = 0; i < this.xrefEntries.Length; i++)
            {
                if (this.xrefEntries[i] != null)
                {
                    array[i] = this.xrefEntries[i].Offset;
                }
            }
            Array.Sort<long>(array);
            return array;
        }

        /// <summary>
        /// Loads one catalog-level entry by key. It looks first in the catalog; if the key is
        /// absent there, it looks in the Names dictionary, which is resolved and inlined into the
        /// catalog. An indirect value is resolved and written back into whichever dictionary held
        /// it. Containers, dictionaries and arrays are then resolved deeply. A key found in neither
        /// place leaves everything unchanged.
        /// </summary>
        internal void SaveXmlFile(string name)
        {
            PdfCosDictionary pdfCosDictionary = this.currentValues;
            PdfCosObject pdfCosObject = pdfCosDictionary[name];
            if (pdfCosObject == null)
            {
                PdfCosDictionary pdfCosDictionary2 = this.currentValues[PdfNames.Names] as PdfCosDictionary;
                if (pdfCosDictionary2 == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.Names] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference != null)
                    {
                        pdfCosDictionary2 = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                        if (pdfCosDictionary2 != null)
                        {
                            this.currentValues[PdfNames.Names] = pdfCosDictionary2;
                        }
                    }
                }
                if (pdfCosDictionary2 != null)
                {
                    pdfCosDictionary = pdfCosDictionary2;
                    pdfCosObject = pdfCosDictionary[name];
                }
            }
            if (pdfCosObject != null && pdfCosObject.Type == PdfCosObjectType.IndirectReference)
            {
                pdfCosObject = this.DeployVector(pdfCosObject as PdfCosIndirectReference, this.query, true, "");
            }
            if (pdfCosObject != null)
            {
                pdfCosDictionary[name] = pdfCosObject;
                if (pdfCosObject.Type == PdfCosObjectType.Cos || pdfCosObject.Type == PdfCosObjectType.Dictionary || pdfCosObject.Type == PdfCosObjectType.Array)
                {
                    this.DisableLine(pdfCosObject, false, true);
                }
            }
        }

        /// <summary>
        /// Inlines the page tree nodes with BuildSymbol first, then loads Outlines (direct or
        /// indirect) and resolves it deeply with resetContainers true. Every container reached
        /// there therefore gets ReduceOutline 0 and FreeDisk true. Returns the outline root, or
        /// null when there is none. The root is not written back into the catalog.
        /// </summary>
        internal PdfCosDictionary DeleteDrive()
        {
            this.BuildSymbol(this.currentValues[PdfNames.Pages] as PdfCosDictionary);
            PdfCosDictionary pdfCosDictionary = this.currentValues[PdfNames.Outlines] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.Outlines] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                }
            }
            if (pdfCosDictionary != null)
            {
                this.DisableLine(pdfCosDictionary, true, true);
            }
            return pdfCosDictionary;
        }

        /// <summary>
        /// Loads the JavaScript name tree. The catalog's Names dictionary is resolved and inlined,
        /// then its JavaScript entry is resolved, stored in place and loaded deeply with containers
        /// reset. Missing levels do nothing.
        /// </summary>
        internal void PrintPartition()
        {
            PdfCosDictionary pdfCosDictionary = this.currentValues[PdfNames.Names] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.Names] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                    if (pdfCosDictionary != null)
                    {
                        this.currentValues[PdfNames.Names] = pdfCosDictionary;
                    }
                }
            }
            if (pdfCosDictionary != null)
            {
                PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.JavaScript] as PdfCosDictionary;
                if (pdfCosDictionary2 == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference2 != null)
                    {
                        pdfCosDictionary2 = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                    }
                }
                if (pdfCosDictionary2 != null)
                {
                    pdfCosDictionary[PdfNames.JavaScript] = pdfCosDictionary2;
                    this.DisableLine(pdfCosDictionary2, true, true);
                }
            }
        }

        /// <summary>
        /// Works like PrintPartition, but for EmbeddedFiles. loadFiles is passed as
        /// resolveReferences. With false, DeployVector does not reload cached streams flagged
        /// EnableReference, passes false to the parser for newly parsed objects, and does not queue
        /// their data for OpenDirectory.
        /// </summary>
        internal void SplitTemplate(bool loadFiles)
        {
            PdfCosDictionary pdfCosDictionary = this.currentValues[PdfNames.Names] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.Names] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                    if (pdfCosDictionary != null)
                    {
                        this.currentValues[PdfNames.Names] = pdfCosDictionary;
                    }
                }
            }
            if (pdfCosDictionary != null)
            {
                PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (pdfCosDictionary2 == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference2 != null)
                    {
                        pdfCosDictionary2 = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                    }
                }
                if (pdfCosDictionary2 != null)
                {
                    pdfCosDictionary[PdfNames.EmbeddedFiles] = pdfCosDictionary2;
                    this.DisableLine(pdfCosDictionary2, true, loadFiles);
                }
            }
        }

        /// <summary>
        /// Works like PrintPartition, but for the Dests name tree. The catalog's Names dictionary
        /// is inlined, and the Dests dictionary is stored in place and resolved deeply with
        /// containers reset.
        /// </summary>
        internal void AttachGroup()
        {
            PdfCosDictionary pdfCosDictionary = this.currentValues[PdfNames.Names] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = this.currentValues[PdfNames.Names] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionary);
                    if (pdfCosDictionary != null)
                    {
                        this.currentValues[PdfNames.Names] = pdfCosDictionary;
                    }
                }
            }
            if (pdfCosDictionary != null)
            {
                PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.Dests] as PdfCosDictionary;
                if (pdfCosDictionary2 == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary[PdfNames.Dests] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference2 != null)
                    {
                        pdfCosDictionary2 = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                    }
                }
                if (pdfCosDictionary2 != null)
                {
                    pdfCosDictionary[PdfNames.Dests] = pdfCosDictionary2;
                    this.DisableLine(pdfCosDictionary2, true, true);
                }
            }
        }

        /// <summary>
        /// Returns one page dictionary with its direct entries resolved. Annots is resolved deeply
        /// only when inheritableAttribures is true. Contents is resolved only when loadStreams is
        /// true. Resources is always resolved, together with six of its sub-entries. Every other
        /// indirect entry is replaced by its target. An index outside 0 to page count − 1 throws.
        /// </summary>
        internal PdfCosDictionary IncreaseDeployment(int pageNumber, bool inheritableAttribures, bool loadStreams)
        {
            if (pageNumber < 0 || pageNumber >= this.lineList)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }
            PdfCosDictionary pdfCosDictionary = this.ReduceOutline(pageNumber);
            foreach (string key in pdfCosDictionary.Keys)
            {
                if (key == "/Annots")
                {
                    if (inheritableAttribures)
                    {
                        this.DisableLine(pdfCosDictionary[PdfNames.Annots], false, true);
                    }
                }
                else if (key == "/Contents")
                {
                    if (!loadStreams)
                    {
                        continue;
                    }
                    PdfCosObject contents = pdfCosDictionary[PdfNames.Contents];
                    // A direct Contents value, whether an inline array or anything else, is left
                    // as it is.
                    if (contents.Type != PdfCosObjectType.IndirectReference)
                    {
                        continue;
                    }
                    PdfCosIndirectReference contentsReference = contents as PdfCosIndirectReference;
                    long objectNumber = contentsReference.ObjectNumber;
                    contents = this.DeployVector(contentsReference, this.query, true, "");
                    // A single content stream (a Cos target) becomes a one-element array holding
                    // the original reference. Its cached object is cleared, so the next resolution
                    // of that reference parses the stream again.
                    if (contents.Type == PdfCosObjectType.Cos)
                    {
                        this.xrefEntries[objectNumber].ReferencedObject = null;
                        PdfCosArray contentsArray = new PdfCosArray();
                        contentsArray.Add(contentsReference);
                        pdfCosDictionary[PdfNames.Contents] = contentsArray;
                    }
                    else if (contents.Type == PdfCosObjectType.Array)
                    {
                        this.xrefEntries[objectNumber].ReferencedObject = null;
                        pdfCosDictionary[PdfNames.Contents] = contents;
                    }
                }
                else if (key == "/Resources")
                {
                    PdfCosObject pdfCosObject = pdfCosDictionary[PdfNames.Resources];
                    if (pdfCosObject.Type == PdfCosObjectType.IndirectReference)
                    {
                        pdfCosObject = this.DeployVector(pdfCosObject as PdfCosIndirectReference, this.query, true, "");
                    }
                    if (pdfCosObject != null)
                    {
                        pdfCosDictionary[PdfNames.Resources] = pdfCosObject;
                        // The resolved Resources is used as a dictionary. Font, XObject,
                        // ColorSpace, Pattern, Shading and Properties are inlined one level when
                        // they are references.
                        PdfCosDictionary pdfCosDictionary2 = pdfCosObject as PdfCosDictionary;
                        PdfCosIndirectReference pdfCosIndirectReference = pdfCosDictionary2[PdfNames.Font] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference != null)
                        {
                            pdfCosDictionary2[PdfNames.Font] = this.DeployVector(pdfCosIndirectReference, this.query, true, "");
                        }
                        PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[PdfNames.XObject] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference2 != null)
                        {
                            pdfCosDictionary2[PdfNames.XObject] = this.DeployVector(pdfCosIndirectReference2, this.query, true, "");
                        }
                        PdfCosIndirectReference pdfCosIndirectReference3 = pdfCosDictionary2[PdfNames.ColorSpace] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference3 != null)
                        {
                            pdfCosDictionary2[PdfNames.ColorSpace] = this.DeployVector(pdfCosIndirectReference3, this.query, true, "");
                        }
                        PdfCosIndirectReference pdfCosIndirectReference4 = pdfCosDictionary2[PdfNames.Pattern] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference4 != null)
                        {
                            pdfCosDictionary2[PdfNames.Pattern] = this.DeployVector(pdfCosIndirectReference4, this.query, true, "");
                        }
                        PdfCosIndirectReference pdfCosIndirectReference5 = pdfCosDictionary2[PdfNames.Shading] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference5 != null)
                        {
                            pdfCosDictionary2[PdfNames.Shading] = this.DeployVector(pdfCosIndirectReference5, this.query, true, "");
                        }
                        PdfCosIndirectReference pdfCosIndirectReference6 = pdfCosDictionary2[PdfNames.Properties] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference6 != null)
                        {
                            pdfCosDictionary2[PdfNames.Properties] = this.DeployVector(pdfCosIndirectReference6, this.query, true, "");
                        }
                        pdfCosDictionary2.FreeDisk = false;
                    }
                }
                else
                {
                    // Any other indirect entry, Parent included, is replaced by its resolved
                    // object.
                    PdfCosObject pdfCosObject2 = pdfCosDictionary[key];
                    if (pdfCosObject2.Type == PdfCosObjectType.IndirectReference)
                    {
                        pdfCosObject2 = this.DeployVector(pdfCosObject2 as PdfCosIndirectReference, this.query, true, "");
                        pdfCosDictionary[key] = pdfCosObject2;
                    }
                }
            }
            pdfCosDictionary.FreeDisk = false;
            return pdfCosDictionary;
        }

        /// <summary>
        /// Builds the dictionaries for several pages in the order given. Each page comes from
        /// colorInitialized when the index falls within it, otherwise from a tree walk. Resources
        /// from ancestors are merged in, and the inheritable boxes and Rotate are copied down when
        /// the page lacks them. With resolveInheritableAttribures, each page is also deep-copied
        /// and resolved. An index at or above the page count reaches ReduceOutline, which throws.
        /// </summary>
        internal PdfCosDictionary[] SelectBitmap(int[] pageNumbers, bool resolveInheritableAttribures, bool resolveXObjects)
        {
            PdfXrefEntry[] array = this.xrefEntries;
            // When inheritance is on but XObjects are off, the table is swapped for new
            // PdfXrefEntry objects built from each entry for the length of the call. Anything
            // cached while building these pages goes into the copies, and the original array is
            // put back at the end.
            if (resolveInheritableAttribures)
            {
                if (!resolveXObjects)
                {
                    PdfXrefEntry[] array2 = new PdfXrefEntry[this.xrefEntries.Length];
                    for (int i = 0; i < array2.Length; i++)
                    {
                        if (this.xrefEntries[i] != null)
                        {
                            array2[i] = new PdfXrefEntry(this.xrefEntries[i]);
                        }
                    }
                    this.xrefEntries = array2;
                }
            }
            PdfCosDictionary[] pages = new PdfCosDictionary[pageNumbers.Length];
            for (int j = 0; j < pageNumbers.Length; j++)
            {
                PdfCosDictionary pdfCosDictionary = null;
                // The fast path assumes colorInitialized holds the pages in page order, as
                // SaveDockingPane fills it.
                if (pageNumbers[j] < this.colorInitialized.Count)
                {
                    pdfCosDictionary = this.colorInitialized[pageNumbers[j]];
                }
                if (pdfCosDictionary == null)
                {
                    pdfCosDictionary = this.ReduceOutline(pageNumbers[j]);
                }
                this.ConnectDirectory(pdfCosDictionary);
                if (resolveInheritableAttribures)
                {
                    // The original object number is saved before StoreResolver.PublishDatabase and
                    // set on its result, which is used from here on and must be a container for
                    // the cast.
                    long num = (long)(pdfCosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber;
                    pdfCosDictionary = (StoreResolver.PublishDatabase(pdfCosDictionary) as PdfCosDictionary);
                    (pdfCosDictionary as PdfCosDictionaryContainer).OriginalObjectNumber = num;
                    // Resolves the copy deeply with containers reset, so containers reached from
                    // this page get ReduceOutline 0 and FreeDisk true.
                    this.DisableLine(pdfCosDictionary, true, true);
                    PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Annots] as PdfCosArray;
                    if (pdfCosArray != null)
                    {
                        // Annots is copied into a new array, so the returned page holds its own
                        // Annots array.
                        PdfCosArray pdfCosArray2 = new PdfCosArray();
                        for (int k = 0; k < pdfCosArray.Length; k++)
                        {
                            pdfCosArray2.Add(pdfCosArray[k]);
                        }
                        pdfCosDictionary[PdfNames.Annots] = pdfCosArray2;
                    }
                }
                // Boxes and Rotate are filled after the resource merge. SortNode and SearchStore
                // only set keys the page lacks.
                this.SortNode(pdfCosDictionary, PdfNames.MediaBox);
                this.SortNode(pdfCosDictionary, PdfNames.CropBox);
                this.SortNode(pdfCosDictionary, PdfNames.TrimBox);
                this.SortNode(pdfCosDictionary, PdfNames.BleedBox);
                this.SortNode(pdfCosDictionary, PdfNames.ArtBox);
                this.SearchStore(pdfCosDictionary);
                pages[j] = pdfCosDictionary;
            }
            // Restores the table that was in place before the call. When the copies were used,
            // whatever was cached in them is dropped.
            this.xrefEntries = array;
            return pages;
        }

        /// <summary>
        /// Copies an inherited array attribute, such as MediaBox, CropBox or another box, from the
        /// nearest ancestor that has it, only when the page has none. If Parent is still a
        /// reference, the first loop follows Parent references through cached entries only and
        /// stops at the first uncached one. If Parent is a dictionary, the second loop walks Parent
        /// dictionaries and resolves indirect box values through the table, caching them. Since
        /// Parent is one or the other, only one loop does work.
        /// </summary>
        private void SortNode(PdfCosDictionary pdf, PdfCosName name)
        {
            if (pdf[name] == null)
            {
                PdfCosArray pdfCosArray = null;
                if (pdf[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference = pdf[PdfNames.Parent] as PdfCosIndirectReference;
                    while (pdfCosIndirectReference != null)
                    {
                        PdfXrefEntry pdfXrefEntry = this.SelectTextFile[pdfCosIndirectReference.ObjectNumber];
                        if (pdfXrefEntry == null)
                        {
                            break;
                        }
                        PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
                        if (pdfCosDictionary == null)
                        {
                            break;
                        }
                        pdfCosArray = (pdfCosDictionary[name] as PdfCosArray);
                        if (pdfCosArray != null)
                        {
                            break;
                        }
                        pdfCosIndirectReference = (pdfCosDictionary[PdfNames.Parent] as PdfCosIndirectReference);
                    }
                    PdfCosDictionary pdfCosDictionary2 = pdf[PdfNames.Parent] as PdfCosDictionary;
                    while (pdfCosDictionary2 != null)
                    {
                        pdfCosArray = (pdfCosDictionary2[name] as PdfCosArray);
                        if (pdfCosArray == null)
                        {
                            PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[name] as PdfCosIndirectReference;
                            if (pdfCosIndirectReference2 != null)
                            {
                                PdfXrefEntry pdfXrefEntry2 = this.SelectTextFile[pdfCosIndirectReference2.ObjectNumber];
                                // A box reference with no table entry ends the search without
                                // setting anything.
                                if (pdfXrefEntry2 == null)
                                {
                                    return;
                                }
                                if (pdfXrefEntry2.ReferencedObject == null)
                                {
                                    pdfXrefEntry2.ReferencedObject = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosArray);
                                }
                                pdfCosArray = (pdfXrefEntry2.ReferencedObject as PdfCosArray);
                            }
                        }
                        if (pdfCosArray != null)
                        {
                            break;
                        }
                        pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
                    }
                }
                if (pdfCosArray != null)
                {
                    pdf[name] = pdfCosArray;
                    return;
                }
            }
        }

        /// <summary>
        /// Performs the same inherited lookup as SortNode, but for Rotate. The nearest ancestor's
        /// Rotate number is copied onto a page that lacks one, found either through cached Parent
        /// references or through Parent dictionaries. When no ancestor has a number, the page stays
        /// without the key.
        /// </summary>
        private void SearchStore(PdfCosDictionary pdf)
        {
            if (pdf[PdfNames.Rotate] == null)
            {
                PdfCosNumber pdfCosNumber = null;
                if (pdf[PdfNames.Parent] != null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference = pdf[PdfNames.Parent] as PdfCosIndirectReference;
                    while (pdfCosIndirectReference != null)
                    {
                        PdfXrefEntry pdfXrefEntry = this.SelectTextFile[pdfCosIndirectReference.ObjectNumber];
                        if (pdfXrefEntry == null)
                        {
                            break;
                        }
                        PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
                        if (pdfCosDictionary == null)
                        {
                            break;
                        }
                        pdfCosNumber = (pdfCosDictionary[PdfNames.Rotate] as PdfCosNumber);
                        if (pdfCosNumber != null)
                        {
                            break;
                        }
                        pdfCosIndirectReference = (pdfCosDictionary[PdfNames.Parent] as PdfCosIndirectReference);
                    }
                    PdfCosDictionary pdfCosDictionary2 = pdf[PdfNames.Parent] as PdfCosDictionary;
                    while (pdfCosDictionary2 != null)
                    {
                        pdfCosNumber = (pdfCosDictionary2[PdfNames.Rotate] as PdfCosNumber);
                        if (pdfCosNumber == null)
                        {
                            PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary2[PdfNames.Rotate] as PdfCosIndirectReference;
                            if (pdfCosIndirectReference2 != null)
                            {
                                PdfXrefEntry pdfXrefEntry2 = this.SelectTextFile[pdfCosIndirectReference2.ObjectNumber];
                                if (pdfXrefEntry2 == null)
                                {
                                    return;
                                }
                                if (pdfXrefEntry2.ReferencedObject == null)
                                {
                                    pdfXrefEntry2.ReferencedObject = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosArray);
                                }
                                pdfCosNumber = (pdfXrefEntry2.ReferencedObject as PdfCosNumber);
                            }
                        }
                        if (pdfCosNumber != null)
                        {
                            break;
                        }
                        pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
                    }
                }
                if (pdfCosNumber != null)
                {
                    pdf[PdfNames.Rotate] = pdfCosNumber;
                    return;
                }
            }
        }

        /// <summary>
        /// Gives a page one resource dictionary made from its own and its nearest ancestor's. The
        /// ancestor's is found through cached Parent references or Parent dictionaries. The page's
        /// own is resolved through the table, and when it is loaded from a reference its Type key
        /// is cleared. Font, XObject, ExtGState, Shading, Pattern, Properties and ColorSpace are
        /// resolved in both. When both exist and differ, OutlineCollection.QuoteBitmap combines
        /// them. When only the ancestor's exists, it is used. When only the page's exists, the page
        /// keeps its entry unchanged.
        /// </summary>
        private void ConnectDirectory(PdfCosDictionary child)
        {
            PdfCosDictionary pdfCosDictionary = null;
            if (child[PdfNames.Parent] != null)
            {
                PdfCosIndirectReference pdfCosIndirectReference = child[PdfNames.Parent] as PdfCosIndirectReference;
                while (pdfCosIndirectReference != null)
                {
                    PdfXrefEntry pdfXrefEntry = this.SelectTextFile[pdfCosIndirectReference.ObjectNumber];
                    if (pdfXrefEntry == null)
                    {
                        break;
                    }
                    PdfCosDictionary pdfCosDictionary2 = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
                    if (pdfCosDictionary2 == null)
                    {
                        break;
                    }
                    pdfCosDictionary = (pdfCosDictionary2[PdfNames.Resources] as PdfCosDictionary);
                    if (pdfCosDictionary != null)
                    {
                        break;
                    }
                    pdfCosIndirectReference = (pdfCosDictionary2[PdfNames.Parent] as PdfCosIndirectReference);
                }
                PdfCosDictionary pdfCosDictionary3 = child[PdfNames.Parent] as PdfCosDictionary;
                while (pdfCosDictionary3 != null)
                {
                    pdfCosDictionary = (pdfCosDictionary3[PdfNames.Resources] as PdfCosDictionary);
                    if (pdfCosDictionary == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionary3[PdfNames.Resources] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference2 != null)
                        {
                            PdfXrefEntry pdfXrefEntry2 = this.SelectTextFile[pdfCosIndirectReference2.ObjectNumber];
                            if (pdfXrefEntry2 != null)
                            {
                                if (pdfXrefEntry2.ReferencedObject == null)
                                {
                                    pdfXrefEntry2.ReferencedObject = this.DeployVector(pdfCosIndirectReference2, this.query, true, "");
                                }
                                pdfCosDictionary = (pdfXrefEntry2.ReferencedObject as PdfCosDictionary);
                            }
                        }
                    }
                    if (pdfCosDictionary != null)
                    {
                        break;
                    }
                    pdfCosDictionary3 = (pdfCosDictionary3[PdfNames.Parent] as PdfCosDictionary);
                }
            }
            PdfCosDictionary pdfCosDictionary4 = child[PdfNames.Resources] as PdfCosDictionary;
            if (pdfCosDictionary4 == null)
            {
                PdfCosIndirectReference pdfCosIndirectReference3 = child[PdfNames.Resources] as PdfCosIndirectReference;
                if (pdfCosIndirectReference3 != null)
                {
                    PdfXrefEntry pdfXrefEntry3 = this.SelectTextFile[pdfCosIndirectReference3.ObjectNumber];
                    if (pdfXrefEntry3 != null)
                    {
                        if (pdfXrefEntry3.ReferencedObject == null)
                        {
                            pdfXrefEntry3.ReferencedObject = this.DeployVector(pdfCosIndirectReference3, this.query, true, "");
                        }
                        pdfCosDictionary4 = (pdfXrefEntry3.ReferencedObject as PdfCosDictionary);
                        if (pdfCosDictionary4 != null)
                        {
                            pdfCosDictionary4[PdfNames.Type] = null;
                        }
                    }
                }
            }
            if (pdfCosDictionary4 != null)
            {
                this.UncheckMenuItem(PdfNames.Font, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.XObject, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.ExtGState, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.Shading, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.Pattern, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.Properties, pdfCosDictionary4);
                this.UncheckMenuItem(PdfNames.ColorSpace, pdfCosDictionary4);
            }
            if (pdfCosDictionary != null)
            {
                this.UncheckMenuItem(PdfNames.Font, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.XObject, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.ExtGState, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.Shading, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.Pattern, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.Properties, pdfCosDictionary);
                this.UncheckMenuItem(PdfNames.ColorSpace, pdfCosDictionary);
            }
            // Both present and distinct: merged. Otherwise the ancestor's dictionary is taken,
            // which is null when the page alone has resources, and then nothing is stored below.
            if (pdfCosDictionary4 != null && pdfCosDictionary != null)
            {
                if (pdfCosDictionary4 != pdfCosDictionary)
                {
                    pdfCosDictionary4 = OutlineCollection.QuoteBitmap(pdfCosDictionary4, pdfCosDictionary);
                }
            }
            else
            {
                pdfCosDictionary4 = pdfCosDictionary;
            }
            if (pdfCosDictionary4 != null)
            {
                // A container result is replaced by a new PdfCosDictionary built from its
                // CheckAssembly value before it is stored on the page.
                if (pdfCosDictionary4.Type == PdfCosObjectType.Cos)
                {
                    pdfCosDictionary4 = new PdfCosDictionary(pdfCosDictionary4.CheckAssembly);
                }
                child[PdfNames.Resources] = pdfCosDictionary4;
            }
        }

        /// <summary>
        /// Resolves one indirect resource category through the table, loading it if it is not
        /// cached. It sets GenerateMethod on a resolved dictionary and stores the resolved object
        /// in place of the reference. DisableLine pushes any value with GenerateMethod set, so
        /// these dictionaries are walked later. A direct value, or a reference with no table entry,
        /// is left alone.
        /// </summary>
        private void UncheckMenuItem(PdfCosName name, PdfCosDictionary dict)
        {
            if (dict[name] is PdfCosIndirectReference)
            {
                PdfCosIndirectReference pdfCosIndirectReference = dict[name] as PdfCosIndirectReference;
                PdfXrefEntry pdfXrefEntry = this.SelectTextFile[pdfCosIndirectReference.ObjectNumber];
                if (pdfXrefEntry != null)
                {
                    if (pdfXrefEntry.ReferencedObject == null)
                    {
                        pdfXrefEntry.ReferencedObject = this.DeployVector(pdfCosIndirectReference, this.query, true, "");
                    }
                    PdfCosDictionary pdfCosDictionary = pdfXrefEntry.ReferencedObject as PdfCosDictionary;
                    if (pdfCosDictionary != null)
                    {
                        pdfCosDictionary.GenerateMethod = true;
                    }
                    dict[name] = pdfXrefEntry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary holding only the page's MediaBox and CropBox (inherited first),
        /// Rotate, Contents, Resources, Group and Annots, resolved deeply with containers reset.
        /// Rotate and Resources are copied as the page holds them, without inheritance. Annots gets
        /// its own array, as in SelectBitmap. An index outside 0 to page count − 1 throws.
        /// </summary>
        internal PdfCosDictionary DisposeAssistant(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.lineList)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }
            PdfCosDictionary pdfCosDictionary = this.ReduceOutline(pageNumber);
            this.SortNode(pdfCosDictionary, PdfNames.MediaBox);
            this.SortNode(pdfCosDictionary, PdfNames.CropBox);
            PdfCosDictionary pdfCosDictionary2 = new PdfCosDictionary();
            pdfCosDictionary2[PdfNames.MediaBox] = pdfCosDictionary[PdfNames.MediaBox];
            pdfCosDictionary2[PdfNames.CropBox] = pdfCosDictionary[PdfNames.CropBox];
            pdfCosDictionary2[PdfNames.Rotate] = pdfCosDictionary[PdfNames.Rotate];
            pdfCosDictionary2[PdfNames.Contents] = pdfCosDictionary[PdfNames.Contents];
            pdfCosDictionary2[PdfNames.Resources] = pdfCosDictionary[PdfNames.Resources];
            pdfCosDictionary2[PdfNames.Group] = pdfCosDictionary[PdfNames.Group];
            pdfCosDictionary2[PdfNames.Annots] = pdfCosDictionary[PdfNames.Annots];
            this.DisableLine(pdfCosDictionary2, true, true);
            this.SortNode(pdfCosDictionary2, PdfNames.MediaBox);
            this.SortNode(pdfCosDictionary2, PdfNames.CropBox);
            PdfCosArray pdfCosArray = pdfCosDictionary2[PdfNames.Annots] as PdfCosArray;
            if (pdfCosArray != null)
            {
                PdfCosArray pdfCosArray2 = new PdfCosArray();
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    pdfCosArray2.Add(pdfCosArray[i]);
                }
                pdfCosDictionary2[PdfNames.Annots] = pdfCosArray2;
            }
            return pdfCosDictionary2;
        }

        internal TextFileToken DisposeEmulator
        {
            get
            {
                return this.firstId;
            }
        }

        internal PdfSecurityHandler QuotePartition
        {
            get
            {
                return this.query;
            }
        }

        /// <summary>
        /// Null until RemoveTeltanex has found the header marker.
        /// </summary>
        internal string NavigateVector
        {
            get
            {
                return this.windowEnabled;
            }
        }

        /// <summary>
        /// -1 when AttachAddin found no offset.
        /// </summary>
        internal long ReduceConfig
        {
            get
            {
                return this.activeTimer;
            }
        }

        /// <summary>
        /// Meaningful only after ResolveSolution has classified the first section.
        /// </summary>
        internal bool TestBitmap
        {
            get
            {
                return this.optionsList;
            }
        }

        internal ConfigManager OpenCondition
        {
            get
            {
                return this.currentValues;
            }
        }

        internal PdfCosDictionary FreeDisk
        {
            get
            {
                return this.previousLine;
            }
        }

        internal PdfCosDictionary EditCondition
        {
            get
            {
                return this.log;
            }
        }

        internal PdfCosDictionaryContainer DetachXmlFile
        {
            get
            {
                return this.propStoreInstance;
            }
        }

        /// <summary>
        /// The live table. While SelectBitmap runs with copied entries, this returns the copy.
        /// </summary>
        internal PdfXrefEntry[] SelectTextFile
        {
            get
            {
                return this.xrefEntries;
            }
        }

        internal List<PdfCosDictionaryContainer> CleanDrive
        {
            get
            {
                return this.colorInitialized;
            }
        }

        /// <summary>
        /// Settable, which changes the bound that every page index check uses.
        /// </summary>
        internal int SelectTeltanex
        {
            get
            {
                return this.lineList;
            }
            set
            {
                this.lineList = value;
            }
        }

        /// <summary>
        /// Reads the table's length, so it throws while no section has been parsed.
        /// </summary>
        internal long SortConnection
        {
            get
            {
                return (long)this.xrefEntries.Length;
            }
        }

        /// <summary>
        /// Runs the normal load and reports whether the file is usable. It fails when the header
        /// marker is not in the first 1024 bytes, when no offset follows the end-of-file marker,
        /// when any section in the chain fails to parse, or when an in-use entry points outside the
        /// file. It then installs the security handler (or the no-op one when resolveReferences is
        /// false). Trailer 0's Root must resolve to a container whose Pages is a reference, and
        /// with resolveReferences that Pages must resolve to a container too.
        /// </summary>
        internal bool EnableSymbol(string password, bool resolveReferences)
        {
            bool result = false;
            // The header position also serves as an offset correction. If bytes come before the
            // header, stored offsets may be short by that amount, and ResolveSolution retries with
            // it.
            int num = this.RemoveTeltanex();
            if (num >= 0)
            {
                this.activeTimer = this.AttachAddin();
                if (this.activeTimer > 0L && this.NavigateTextFile(this.currentGenerator, this.activeTimer, num))
                {
                    result = true;
                    for (int i = 0; i < this.xrefEntries.Length; i++)
                    {
                        if (this.xrefEntries[i] != null)
                        {
                            if (this.xrefEntries[i].Type == 'n')
                            {
                                // Every 'n' offset must lie in the range from 0 to the file
                                // length; a single bad entry fails the whole load.
                                if (this.xrefEntries[i].Offset < 0L || this.xrefEntries[i].Offset >= this.childSession.Length)
                                {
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
                if (resolveReferences)
                {
                    this.ClearDatabase(password);
                }
                else
                {
                    this.query = new DockingPaneProvider();
                }
                PdfCosDictionaryContainer pdfCosDictionaryContainer = null;
                PdfCosIndirectReference pdfCosIndirectReference = this.logEnabled[0][PdfNames.Root] as PdfCosIndirectReference;
                if (pdfCosIndirectReference != null)
                {
                    pdfCosDictionaryContainer = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosDictionaryContainer);
                }
                result = (pdfCosDictionaryContainer != null);
                if (result)
                {
                    PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosDictionaryContainer[PdfNames.Pages] as PdfCosIndirectReference;
                    result = (pdfCosIndirectReference2 != null);
                    if (result && resolveReferences)
                    {
                        result = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") is PdfCosDictionaryContainer);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Grow-only resize of the table. The first call allocates size slots. Later calls copy
        /// into a larger array and ignore smaller sizes, so existing entries and their cached
        /// objects survive.
        /// </summary>
        private void CheckAssembly(long size)
        {
            if (this.xrefEntries == null)
            {
                this.xrefEntries = new PdfXrefEntry[size];
                return;
            }
            if (size > (long)this.xrefEntries.Length)
            {
                PdfXrefEntry[] destinationArray = new PdfXrefEntry[size];
                Array.Copy(this.xrefEntries, 0, destinationArray, 0, this.xrefEntries.Length);
                this.xrefEntries = destinationArray;
            }
        }

        /// <summary>
        /// Reads the first 1024 bytes into the scratch buffer and searches them for the five-byte
        /// header marker with BitmapLayout.DisposeStore. On a hit, it stores the three bytes after
        /// the marker and returns the marker's position, for example 0 for a file that starts with
        /// it. A negative result means the marker was not found.
        /// </summary>
        internal int RemoveTeltanex()
        {
            this.childSession.Seek(0L, SeekOrigin.Begin);
            this.childSession.Read(this.currentGenerator, 0, 1024);
            byte[] data = new byte[]
            {
                37,
                80,
                68,
                70,
                45
            };
            int num = BitmapLayout.DisposeStore(this.currentGenerator, 0, data);
            if (num >= 0)
            {
                this.windowEnabled = ConditionDesigner.BatchBuildProject.ToggleCondition(this.currentGenerator, num + 5, 3);
            }
            return num;
        }

        /// <summary>
        /// Finds the offset written after the nine-byte marker near the end of the file. It reads
        /// the last 4096 bytes, or the whole file when it is smaller, and scans backward so the
        /// last occurrence wins. It skips bytes that BitmapLayout.ToggleDockingPane accepts, then
        /// parses the run of digits. Example: the marker followed by such bytes and then 8123 gives
        /// 8123. Returns -1 when the marker is absent.
        /// </summary>
        internal long AttachAddin()
        {
            byte[] array = new byte[4096];
            long result = -1L;
            long num = (this.childSession.Length >= (long)array.Length) ? (this.childSession.Length - (long)array.Length) : 0L;
            this.childSession.Seek(num, SeekOrigin.Begin);
            int num2 = this.childSession.Read(array, 0, array.Length);
            if (num2 > 0)
            {
                byte[] array2 = new byte[]
                {
                    115,
                    116,
                    97,
                    114,
                    116,
                    120,
                    114,
                    101,
                    102
                };
                // Starting at num2 − 9 keeps the nine-byte comparison inside the bytes read. When
                // fewer than nine bytes were read, the loop never runs.
                for (int i = num2 - array2.Length; i >= 0; i--)
                {
                    if (BitmapLayout.CleanOptions(array, i, array2, 0, array2.Length))
                    {
                        i += 9;
                        while (i < num2 && BitmapLayout.ToggleDockingPane(array[i]))
                        {
                            i++;
                        }
                        int num3 = i;
                        while (i < num2 && array[i] >= 48 && array[i] <= 57)
                        {
                            i++;
                        }
                        result = (long)DomainLayout.BuildReference(array, num3, i - num3);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the chain of cross-reference sections from offset. It parses one section, then,
        /// from the trailer that section added, follows XRefStm and Prev recursively. Entries are
        /// only written into empty slots, so for any object number the first section read wins. A
        /// missing or zero Prev ends the chain successfully.
        /// </summary>
        internal bool NavigateTextFile(byte[] buffer, long offset, int offestCorrection)
        {
            if (!this.ResolveSolution(buffer, offset, offestCorrection))
            {
                return false;
            }
            // The last element is the trailer that the parse above just appended.
            PdfCosDictionary pdfCosDictionary = this.logEnabled[this.logEnabled.Count - 1];
            long num = (long)pdfCosDictionary.AddBuilder("/XRefStm", -1.0);
            if (num > 0L && !this.NavigateTextFile(buffer, num, offestCorrection))
            {
                return false;
            }
            long num2 = (long)pdfCosDictionary.AddBuilder("/Prev", -1.0);
            // Prev must differ from the current offset and lie inside the file before it is
            // followed; otherwise the chain fails.
            return num2 <= 0L || ((num2 != offset && num2 < this.childSession.Length) && this.NavigateTextFile(buffer, num2, offestCorrection));
        }

        /// <summary>
        /// Parses the section at offset, trying at most twice. The first attempt uses the offset as
        /// given. If it fails and offestCorrection is not zero, the offset moves forward by the
        /// correction, and the parsers add the correction to every 'n' offset they store. Example:
        /// header at byte 4 and a table at stated offset 500 that fails, so 504 is tried, and a
        /// stored offset 17 becomes 21. One specific first byte selects the classic table parser, a
        /// digit selects the stream parser, and any other byte fails the attempt.
        /// </summary>
        internal bool ResolveSolution(byte[] buffer, long offset, int offestCorrection)
        {
            bool result = false;
            int num2 = 0;
            int num = 0;
            while (num < 2)
            {
                this.childSession.Seek(offset, SeekOrigin.Begin);
                int i = this.childSession.ReadByte();
                while (BitmapLayout.ToggleDockingPane(i))
                {
                    i = this.childSession.ReadByte();
                }
                // Steps back one byte, so the chosen parser starts at the first byte that
                // ToggleDockingPane rejected.
                this.childSession.Seek(-1L, SeekOrigin.Current);
                if (i == 120)
                {
                    if (!this.activeGenerator)
                    {
                        this.activeGenerator = true;
                        this.optionsList = false;
                    }
                    result = this.ReduceDrive(buffer, num2);
                }
                else if (i >= 48 && i <= 57)
                {
                    if (!this.activeGenerator)
                    {
                        this.activeGenerator = true;
                        this.optionsList = true;
                    }
                    result = this.NavigatePackage(buffer, num2);
                }
                if (result || offestCorrection == 0)
                {
                    break;
                }
                num++;
                offset += (long)offestCorrection;
                num2 = offestCorrection;
            }
            return result;
        }

        /// <summary>
        /// Parses a classic table and its trailer at the current position. After the opening token,
        /// each subsection is a start number and a count, followed by count entries of offset,
        /// generation and a one-character type. The loop ends when the next byte is not a digit.
        /// Each entry is stored only in an empty slot, with offestCorrection added to its offset.
        /// Two tokens of the expected kinds and a dictionary must then follow. The dictionary is
        /// converted with NavigateReference and appended to logEnabled.
        /// </summary>
        private bool ReduceDrive(byte[] buffer, int offestCorrection)
        {
            ToolboxQueue toolboxQueue;
            int num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
            if (toolboxQueue != ToolboxQueue.parentHandler)
            {
                return false;
            }
            for (;;)
            {
                this.firstId.DeleteSymbol.DeleteSymbol();
                int num2 = this.childSession.Peek();
                if (num2 < 48 || num2 > 57)
                {
                    break;
                }
                num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
                if (toolboxQueue != ToolboxQueue.BookType)
                {
                    return false;
                }
                int length = (int)DomainLayout.BuildReference(buffer, 0, num);
                num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
                if (toolboxQueue != ToolboxQueue.BookType)
                {
                    return false;
                }
                int num3 = (int)DomainLayout.BuildReference(buffer, 0, num);
                // Start and count must be non-negative, and their sum must fit an int. The count
                // may not exceed the bytes left in the file, since each entry takes bytes; this
                // stops a huge count from growing the table first.
                if (length < 0 || num3 < 0 || (long)length + (long)num3 > int.MaxValue || (long)num3 > this.childSession.Length - this.childSession.Position)
                {
                    return false;
                }
                this.CheckAssembly((long)(length + num3));
                for (int i = length; i < length + num3; i++)
                {
                    num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
                    if (toolboxQueue != ToolboxQueue.BookType)
                    {
                        return false;
                    }
                    long num4 = (long)DomainLayout.BuildReference(buffer, 0, num);
                    num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
                    if (toolboxQueue != ToolboxQueue.BookType)
                    {
                        return false;
                    }
                    int offset = (int)DomainLayout.BuildReference(buffer, 0, num);
                    num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
                    // Only the first byte of the type token is kept.
                    char c = (char)buffer[0];
                    // A free entry with offset 0 and generation 65535, read for object 1, is
                    // stored at slot 0, and the rest of the subsection shifts down by one.
                    // Example: subsection "1 3" starting with such an entry fills slots 0, 1 and 2
                    // instead of 1, 2 and 3.
                    if (num4 == 0L && offset == 65535 && c == 'f' && i == 1)
                    {
                        i = 0;
                    }
                    if (this.xrefEntries[i] == null)
                    {
                        this.xrefEntries[i] = new PdfXrefEntry(num4 + (long)offestCorrection, offset, c);
                    }
                }
            }
            num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
            if (toolboxQueue != ToolboxQueue.activeGenerator)
            {
                return false;
            }
            num = this.firstId.DeleteSymbol.PrintPackage(buffer, out toolboxQueue);
            if (toolboxQueue != ToolboxQueue.currentGenerator)
            {
                return false;
            }
            PdfCosDictionary pdfCosDictionary = this.firstId.BuildReference(buffer, 0L, 0);
            if (pdfCosDictionary == null)
            {
                return false;
            }
            PdfCosStream item = pdfCosDictionary.NavigateReference();
            this.logEnabled.Add(item);
            return true;
        }

        /// <summary>
        /// Parses a cross-reference stream at the current position and appends it to the trailer
        /// list. The table is grown to Size, and further when the stream's ReduceOutline is not
        /// below the table length. AddBuilder then decodes the entries. An object that is not a
        /// stream fails the attempt.
        /// </summary>
        internal bool NavigatePackage(byte[] buffer, int offestCorrection)
        {
            bool result = false;
            PdfCosStream pdfCosStream = this.firstId.PrintPackage(buffer, true, "") as PdfCosStream;
            if (pdfCosStream != null)
            {
                this.logEnabled.Add(pdfCosStream);
                int num = pdfCosStream.GenerateClient("/Size", 0);
                this.CheckAssembly((long)num);
                if (pdfCosStream.ReduceOutline >= (long)this.xrefEntries.Length)
                {
                    this.CheckAssembly(pdfCosStream.ReduceOutline + 1L);
                }
                result = this.AddBuilder(pdfCosStream, num, offestCorrection);
            }
            return result;
        }

        /// <summary>
        /// Reads the field widths from W and decodes the stream's data. Without Index, the data
        /// covers objects 0 to size − 1. With Index, each pair of first object and count is decoded
        /// in turn from the same data. A missing W returns false. With Index, only the last pair's
        /// result is returned, and an empty Index returns false.
        /// </summary>
        internal bool AddBuilder(PdfCosStream crefsStream, int size, int offestCorrection)
        {
            bool result = false;
            PdfCosArray pdfCosArray = crefsStream["/W"] as PdfCosArray;
            if (pdfCosArray != null)
            {
                int num = pdfCosArray.SelectTextFile(0);
                int num2 = pdfCosArray.SelectTextFile(1);
                int num3 = pdfCosArray.SelectTextFile(2);
                PdfBlockStream decodedStream = crefsStream.DecodedStream as PdfBlockStream;
                PdfCosArray pdfCosArray2 = crefsStream["/Index"] as PdfCosArray;
                if (pdfCosArray2 == null)
                {
                    result = this.GenerateClient(decodedStream, 0, size, num, num2, num3, offestCorrection);
                }
                else
                {
                    for (int i = 0; i < pdfCosArray2.Length; i += 2)
                    {
                        int firstObjectNumber = pdfCosArray2.SelectTextFile(i);
                        int objectNumbersCount = pdfCosArray2.SelectTextFile(i + 1);
                        result = this.GenerateClient(decodedStream, firstObjectNumber, objectNumbersCount, num, num2, num3, offestCorrection);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Decodes fixed-width big-endian records, reading each of the three fields as that many
        /// bytes, most significant first. Example: widths 1, 2, 1 and bytes 01 00 7B 00 give type 1
        /// ('n'), offset 123 and generation 0. A zero-width type field means type 1. Type 0 becomes
        /// 'f', 2 becomes 'o' (offset then holds the object stream's number), and anything else
        /// becomes '\0'.
        /// </summary>
        internal bool GenerateClient(PdfBlockStream stream, int firstObjectNumber, int objectsCount, int fild1Width, int fild2Width, int fild3Width, int offestCorrection)
        {
            // Rejects negative values and ranges whose end would overflow an int.
            if (firstObjectNumber < 0 || objectsCount < 0 || (long)firstObjectNumber + (long)objectsCount > int.MaxValue)
            {
                return false;
            }
            for (int j = firstObjectNumber; j < firstObjectNumber + objectsCount; j++)
            {
                int num4 = 0;
                int num5 = 0;
                int num2 = 0;
                for (int k = 0; k < fild1Width; k++)
                {
                    num4 = (num4 << 8) + stream.ReadByte();
                }
                for (int l = 0; l < fild2Width; l++)
                {
                    num5 = (num5 << 8) + stream.ReadByte();
                }
                for (int m = 0; m < fild3Width; m++)
                {
                    num2 = (num2 << 8) + stream.ReadByte();
                }
                // Bytes are always consumed so the next record stays aligned. An entry is stored
                // only when its slot exists and is still empty.
                if (j < this.xrefEntries.Length && this.xrefEntries[j] == null)
                {
                    int num3 = (fild1Width != 0) ? num4 : 1;
                    char type;
                    switch (num3)
                    {
                    case 0:
                        type = 'f';
                        break;
                    case 1:
                        type = 'n';
                        break;
                    case 2:
                        type = 'o';
                        break;
                    default:
                        type = '\0';
                        break;
                    }
                    char c = type;
                    long offset = (fild2Width != 0) ? ((long)num5) : 0L;
                    // The correction applies only to 'n' offsets, because 'o' offsets are object
                    // numbers, not byte positions.
                    if (c == 'n')
                    {
                        offset += (long)offestCorrection;
                    }
                    int generationNumber = (fild3Width != 0) ? num2 : 0;
                    this.xrefEntries[j] = new PdfXrefEntry(offset, generationNumber, c);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the cached object for the reference's object number and loads it on first use.
        /// Object number 0, or one beyond the table, gives null. A cached stream is loaded again
        /// when its EnableReference flag is set and resolveReferences is true. 'f' entries resolve
        /// to PdfCosNull.UpdateAction. 'n' objects are parsed at their offset. 'o' objects come
        /// from their object stream.
        /// </summary>
        internal PdfCosObject DeployVector(PdfCosIndirectReference reference, PdfSecurityHandler securityHandler, bool resolveReferences = true, string context = "")
        {
            PdfCosObject pdfCosObject = null;
            // A new queue for each call, so OpenDirectory only handles a stream parsed in this
            // call.
            Dictionary<int, PdfCosStream> dictionary = new Dictionary<int, PdfCosStream>();
            long objectNumber = (long)reference.ObjectNumber;
            if (objectNumber > 0L && objectNumber < (long)this.xrefEntries.Length)
            {
                PdfXrefEntry pdfXrefEntry = this.xrefEntries[objectNumber];
                if (pdfXrefEntry != null)
                {
                    pdfCosObject = pdfXrefEntry.ReferencedObject;
                    PdfCosStream pdfCosStream = pdfCosObject as PdfCosStream;
                    bool flag = pdfCosStream != null && pdfCosStream.EnableReference && resolveReferences;
                    if (pdfCosObject == null || flag)
                    {
                        char type = pdfXrefEntry.Type;
                        if (type != 'f')
                        {
                            if (type != 'n')
                            {
                                if (type == 'o')
                                {
                                    // Loads the containing object stream, whose number is stored
                                    // in Offset, through this same method. LoadActivity then fills
                                    // every member entry, and the wanted member is read back from
                                    // the table.
                                    PdfCosIndirectReference pdfCosIndirectReference = new PdfCosIndirectReference((int)pdfXrefEntry.Offset, 0);
                                    PdfCosStream pdfCosStream2 = this.DeployVector(pdfCosIndirectReference, securityHandler, true, "") as PdfCosStream;
                                    if (pdfCosStream2 != null)
                                    {
                                        this.LoadActivity(pdfCosStream2, (int)objectNumber);
                                        pdfCosObject = this.xrefEntries[objectNumber].ReferencedObject;
                                        PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                                        if (pdfCosDictionary != null)
                                        {
                                            // A member that is a dictionary is wrapped in a
                                            // container that carries its object number in
                                            // ReduceOutline and OriginalObjectNumber.
                                            PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer(pdfCosDictionary);
                                            pdfCosDictionaryContainer.ReduceOutline = objectNumber;
                                            pdfCosDictionaryContainer.OriginalObjectNumber = objectNumber;
                                            this.xrefEntries[objectNumber].ReferencedObject = pdfCosDictionaryContainer;
                                            pdfCosObject = pdfCosDictionaryContainer;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                this.childSession.Seek(pdfXrefEntry.Offset, SeekOrigin.Begin);
                                // resolveReferences and context reach the parser only on this
                                // path; the object-stream path always passes true.
                                pdfCosObject = this.firstId.PrintPackage(this.currentGenerator, resolveReferences, context);
                                PdfCosDictionaryContainer pCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                                if (pCosDictionaryContainer != null)
                                {
                                    pCosDictionaryContainer.FileOffset = pdfXrefEntry.Offset;
                                }
                                PdfCosStream pdfCosStream3 = pdfCosObject as PdfCosStream;
                                // A stream whose data was not read at parse time is queued for
                                // OpenDirectory, but only when resolveReferences is true.
                                if (pdfCosStream3 != null && pdfCosStream3.UnregisterVector > 0L && pdfCosStream3.InternalStream == null && resolveReferences)
                                {
                                    dictionary[(int)objectNumber] = pdfCosStream3;
                                }
                            }
                        }
                        else
                        {
                            pdfCosObject = PdfCosNull.UpdateAction;
                        }
                        // The result is cached even when it is null, and a null entry is tried
                        // again on the next lookup.
                        pdfXrefEntry.ReferencedObject = pdfCosObject;
                    }
                }
            }
            if (dictionary.Count > 0)
            {
                this.OpenDirectory(dictionary);
            }
            return pdfCosObject;
        }

        /// <summary>
        /// Fills table entries from an object stream. The decoded data starts with N pairs of
        /// object number and offset, and each offset is relative to First. Example: First 40 and
        /// pair (12, 15) make object 12 parse from position 55. A member is stored only when its
        /// entry is type 'o' and its Offset equals this stream's ReduceOutline, so one stream
        /// cannot fill objects the table assigns to another. Object 0 and numbers beyond the table
        /// are skipped.
        /// </summary>
        private void LoadActivity(PdfCosStream objectStream, int objectStreamObjectNumber)
        {
            int num = objectStream.GenerateClient("/N", 0);
            long num2 = (long)objectStream.GenerateClient("/First", 0);
            int[] array = new int[num];
            int[] array2 = new int[num];
            PdfBlockStream pdfBlockStream = objectStream.DecodedStream as PdfBlockStream;
            // Uses a separate parser over the decoded data but the shared scratch buffer, so each
            // number is converted right after it is read.
            TextFileToken textFileToken = new TextFileToken(pdfBlockStream);
            ToolboxQueue toolboxQueue = ToolboxQueue.currentValues;
            for (int i = 0; i < num; i++)
            {
                int num3 = textFileToken.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
                if (toolboxQueue == ToolboxQueue.BookType)
                {
                    array[i] = (int)DomainLayout.BuildReference(this.currentGenerator, 0, num3);
                }
                num3 = textFileToken.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
                if (toolboxQueue == ToolboxQueue.BookType)
                {
                    array2[i] = (int)DomainLayout.BuildReference(this.currentGenerator, 0, num3);
                }
            }
            for (int j = 0; j < num; j++)
            {
                if (array[j] >= 1 && array[j] < this.xrefEntries.Length)
                {
                    pdfBlockStream.Seek(num2 + (long)array2[j], SeekOrigin.Begin);
                    PdfCosObject pdfCosObject = textFileToken.ToggleToolbar(this.currentGenerator, array[j]);
                    if (this.xrefEntries[array[j]] != null)
                    {
                        if (this.xrefEntries[array[j]].Type == 'o')
                        {
                            if (this.xrefEntries[array[j]].Offset == objectStream.ReduceOutline)
                            {
                                this.xrefEntries[array[j]].ReferencedObject = pdfCosObject;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves every reference inside everything already cached. Each cached dictionary,
        /// container or array in the table is walked, then the page wrappers in colorInitialized
        /// whose OriginalObjectNumber is 0, since those are not in the table.
        /// </summary>
        internal void CopyPackage()
        {
            for (int i = 0; i < this.xrefEntries.Length; i++)
            {
                if (this.xrefEntries[i] != null && this.xrefEntries[i].ReferencedObject != null)
                {
                    PdfCosObjectType type = this.xrefEntries[i].ReferencedObject.Type;
                    if (type != PdfCosObjectType.Cos && type != PdfCosObjectType.Dictionary)
                    {
                        if (type == PdfCosObjectType.Array)
                        {
                            this.OrderEditor(this.xrefEntries[i].ReferencedObject as PdfCosArray);
                        }
                    }
                    else
                    {
                        this.TestPartition(this.xrefEntries[i].ReferencedObject as PdfCosDictionary);
                    }
                }
            }
            for (int j = 0; j < this.colorInitialized.Count; j++)
            {
                if (this.colorInitialized[j].OriginalObjectNumber == 0L)
                {
                    this.TestPartition(this.colorInitialized[j]);
                }
            }
        }

        /// <summary>
        /// Replaces each indirect value with its resolved object, or with PdfCosNull.UpdateAction
        /// when it resolves to null, and recurses into direct values of type Dictionary and Array.
        /// Values that were just resolved are not walked here. A direct container value (Cos) is
        /// not entered. Unlike DisableLine, Page and Pages targets are inlined as well.
        /// </summary>
        internal void TestPartition(PdfCosDictionary dict)
        {
            foreach (string key in dict.Keys)
            {
                PdfCosObjectType type = dict[key].Type;
                if (type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject value = this.DeployVector(dict[key] as PdfCosIndirectReference, this.query, true, "");
                    if (value == null)
                    {
                        value = PdfCosNull.UpdateAction;
                    }
                    dict[key] = value;
                }
                else if (type == PdfCosObjectType.Dictionary)
                {
                    this.TestPartition(dict[key] as PdfCosDictionary);
                }
                else if (type == PdfCosObjectType.Array)
                {
                    this.OrderEditor(dict[key] as PdfCosArray);
                }
            }
        }

        /// <summary>
        /// Does the same for an array, replacing references element by element and recursing into
        /// direct dictionaries and arrays.
        /// </summary>
        private void OrderEditor(PdfCosArray array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                PdfCosObjectType type = array[i].Type;
                if (type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject value = this.DeployVector(array[i] as PdfCosIndirectReference, this.query, true, "");
                    if (value == null)
                    {
                        value = PdfCosNull.UpdateAction;
                    }
                    array[i] = value;
                }
                else if (type == PdfCosObjectType.Dictionary)
                {
                    this.TestPartition(array[i] as PdfCosDictionary);
                }
                else if (type == PdfCosObjectType.Array)
                {
                    this.OrderEditor(array[i] as PdfCosArray);
                }
            }
        }

        /// <summary>
        /// Returns the page index for an object number, which is its position in userDataHeader.
        /// Returns -1 when it is absent, and the first match when it appears twice.
        /// </summary>
        internal int NavigateReference(long offset)
        {
            return this.userDataHeader.IndexOf(offset);
        }

        /// <summary>
        /// Finds a page by index with a count-guided walk from the Pages root. Returns null when
        /// the tree yields no node for that index.
        /// </summary>
        internal PdfCosDictionary ReduceOutline(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= this.lineList)
            {
                throw new ArgumentOutOfRangeException("pageNumber");
            }
            int num = 0;
            return this.ReduceOutline(this.currentValues[PdfNames.Pages] as PdfCosDictionary, pageNumber, ref num);
        }

        /// <summary>
        /// Descends only into a child whose Count range covers the index; currentIndex is the index
        /// of the first page under the node being visited. A node counts as a page when its Type is
        /// /Page or it has no Kids, and a node without Count counts as 1. Example: root kids A
        /// (Count 2) and B (Count 3), page 3. A's range [0,2) misses, so currentIndex becomes 2.
        /// Inside B the first leaf is page 2, moving currentIndex to 3, and the second leaf
        /// matches.
        /// </summary>
        private PdfCosDictionary ReduceOutline(PdfCosDictionary node, int pageNumber, ref int currentIndex)
        {
            if (node.LoadActivity("/Type", "") == "/Page" || node[PdfNames.Kids] == null)
            {
                if (pageNumber == currentIndex)
                {
                    return node;
                }
            }
            int num = node.GenerateClient("/Count", 1);
            if (pageNumber >= currentIndex && pageNumber < currentIndex + num)
            {
                PdfCosArray pdfCosArray = node[PdfNames.Kids] as PdfCosArray;
                if (pdfCosArray == null)
                {
                    PdfCosIndirectReference pdfCosIndirectReference = node[PdfNames.Kids] as PdfCosIndirectReference;
                    if (pdfCosIndirectReference != null)
                    {
                        pdfCosArray = (this.DeployVector(pdfCosIndirectReference, this.query, true, "") as PdfCosArray);
                    }
                }
                // Kids that cannot be loaded give null without advancing currentIndex.
                if (pdfCosArray == null)
                {
                    return null;
                }
                PdfCosDictionary pdfCosDictionary = null;
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    pdfCosDictionary = (pdfCosArray[i] as PdfCosDictionary);
                    if (pdfCosDictionary == null)
                    {
                        PdfCosIndirectReference pdfCosIndirectReference2 = pdfCosArray[i] as PdfCosIndirectReference;
                        if (pdfCosIndirectReference2 != null)
                        {
                            pdfCosDictionary = (this.DeployVector(pdfCosIndirectReference2, this.query, true, "") as PdfCosDictionary);
                        }
                    }
                    pdfCosDictionary = this.ReduceOutline(pdfCosDictionary, pageNumber, ref currentIndex);
                    if (pdfCosDictionary != null)
                    {
                        return pdfCosDictionary;
                    }
                }
                return null;
            }
            currentIndex += num;
            return null;
        }

        /// <summary>
        /// Resolves, depth-first with an explicit stack, every reference reachable from
        /// searchObject and stores each resolved object in place of its reference. Page and Pages
        /// dictionaries are not inlined. In arrays, a Page target keeps its reference. In
        /// dictionaries, a Page or Pages target is put back as the original reference, so following
        /// outlines, annotations or names does not pull in the page tree. With resetContainers,
        /// each popped container gets ReduceOutline 0 and FreeDisk true.
        /// </summary>
        internal void DisableLine(PdfCosObject searchObject, bool resetContainers, bool resolveReferences)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(searchObject);
            bool flag = false;
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                PdfCosObjectType type = pdfCosObject.Type;
                if (type != PdfCosObjectType.Cos && type != PdfCosObjectType.Dictionary)
                {
                    if (type == PdfCosObjectType.Array)
                    {
                        PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                        for (int i = 0; i < pdfCosArray.Length; i++)
                        {
                            pdfCosObject = pdfCosArray[i];
                            PdfCosObjectType type2 = pdfCosObject.Type;
                            if (type2 == PdfCosObjectType.IndirectReference)
                            {
                                pdfCosObject = this.DeployVector(pdfCosObject as PdfCosIndirectReference, this.query, resolveReferences, "");
                                if (pdfCosObject != null)
                                {
                                    if (pdfCosObject.Type == PdfCosObjectType.Cos)
                                    {
                                        if ((pdfCosObject as PdfCosDictionary).LoadActivity("/Type", "") != "/Page")
                                        {
                                            pdfCosArray[i] = pdfCosObject;
                                            type2 = PdfCosObjectType.Dictionary;
                                        }
                                    }
                                    else
                                    {
                                        type2 = pdfCosObject.Type;
                                        pdfCosArray[i] = pdfCosObject;
                                    }
                                }
                            }
                            if (type2 == PdfCosObjectType.Array || type2 == PdfCosObjectType.Dictionary)
                            {
                                // Keeps an array from pushing itself when an element resolves back
                                // to the same array.
                                if (pdfCosObject != pdfCosArray)
                                {
                                    stack.Push(pdfCosObject);
                                }
                            }
                        }
                        pdfCosArray.FreeDisk = false;
                        continue;
                    }
                    continue;
                }
                if (pdfCosObject.Type == PdfCosObjectType.Cos && resetContainers)
                {
                    (pdfCosObject as PdfCosDictionaryContainer).ReduceOutline = 0L;
                    (pdfCosObject as PdfCosDictionaryContainer).FreeDisk = true;
                }
                PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                // Copies the keys first, because values are replaced during the loop.
                string[] array = new string[pdfCosDictionary.Keys.Length];
                pdfCosDictionary.Keys.CopyTo(array, 0);
                for (int j = 0; j < array.Length; j++)
                {
                    pdfCosObject = pdfCosDictionary[array[j]];
                    PdfCosObjectType pdfCosObjectType = pdfCosObject.Type;
                    // A value whose GenerateMethod is set (see UncheckMenuItem) is pushed whatever
                    // its type.
                    flag = pdfCosObject.GenerateMethod;
                    if (pdfCosObjectType == PdfCosObjectType.IndirectReference)
                    {
                        pdfCosObject = this.DeployVector(pdfCosObject as PdfCosIndirectReference, this.query, resolveReferences, "");
                        if (pdfCosObject != null)
                        {
                            PdfCosObject value = pdfCosDictionary[array[j]];
                            pdfCosObjectType = pdfCosObject.Type;
                            pdfCosDictionary[array[j]] = pdfCosObject;
                            if (pdfCosObject.Type == PdfCosObjectType.Cos)
                            {
                                pdfCosObject = (pdfCosObject as PdfCosDictionaryContainer);
                                pdfCosObjectType = PdfCosObjectType.Dictionary;
                                string a = (pdfCosObject as PdfCosDictionary).LoadActivity("/Type", "");
                                // The original reference is restored, and the type is marked as a
                                // reference so the target is not pushed.
                                if (a == "/Page" || a == "/Pages")
                                {
                                    pdfCosObjectType = PdfCosObjectType.IndirectReference;
                                    pdfCosDictionary[array[j]] = value;
                                }
                            }
                            flag = pdfCosObject.GenerateMethod;
                        }
                    }
                    if (pdfCosObjectType == PdfCosObjectType.Array || pdfCosObjectType == PdfCosObjectType.Dictionary || flag)
                    {
                        stack.Push(pdfCosObject);
                    }
                }
                pdfCosDictionary.FreeDisk = false;
            }
        }

        /// <summary>
        /// Rebuilds the table by scanning the file from offset. It steps past the header and then
        /// tokenizes the whole file, remembering the last two numbers and their positions. An
        /// object-start token turns them into object number, generation and start offset; for
        /// example "7 0" at position 900 records object 7, generation 0, offset 900.
        /// ReplaceMenuItem skips each body. Trailers go to the front of logEnabled. Finally the
        /// table is sized and filled, and stream trailers add object-stream members. Always returns
        /// true.
        /// </summary>
        internal bool ShowView(long offset)
        {
            this.childSession.Position = offset;
            long position = this.childSession.Position;
            this.childSession.Read(this.currentGenerator, 0, 1024);
            this.childSession.Position = position;
            byte[] data = new byte[]
            {
                37,
                80,
                68,
                70,
                45
            };
            int num = BitmapLayout.DisposeStore(this.currentGenerator, 0, data);
            // When the header marker is within 1024 bytes of offset, scanning starts 8 bytes past
            // where the marker begins.
            if (num >= 0)
            {
                this.childSession.Position = position + (long)num + 8L;
            }
            PdfCosObject pdfCosObject = null;
            PdfCosObject pdfCosObject2 = null;
            PdfCosObject pdfCosObject3 = null;
            PdfCosObject pdfCosObject4 = null;
            PdfCosObject pdfCosObject5 = null;
            long num2 = 0L;
            long num3 = 0L;
            long num4 = 0L;
            long num5 = 0L;
            long num6 = 0L;
            long num7 = 0L;
            List<long[]> list = new List<long[]>();
            ToolboxQueue toolboxQueue;
            do
            {
                position = this.childSession.Position;
                int num8 = this.firstId.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
                if (toolboxQueue == ToolboxQueue.BookType)
                {
                    // Shifts the previous number and its position into num3 and num6 before
                    // storing the new one. At an object-start token, num3 and num6 therefore give
                    // the object number and its position, and num5 gives the generation.
                    num6 = num7;
                    num3 = num5;
                    num7 = position;
                    num5 = (int)DomainLayout.BuildReference(this.currentGenerator, 0, num8);
                }
                if (toolboxQueue == ToolboxQueue.optionsList)
                {
                    long[] item = new long[]
                    {
                        num3,
                        num5,
                        num6
                    };
                    list.Add(item);
                    // num4 tracks the largest object number seen, which later sizes the table.
                    if (num3 > num4)
                    {
                        num4 = num3;
                    }
                    PdfCosDictionary pdfCosDictionary = this.ReplaceMenuItem(ref pdfCosObject, ref pdfCosObject2);
                    // A cross-reference stream met while scanning carries trailer keys. They
                    // update the values remembered from earlier trailers, and a new stream is
                    // inserted at index 0 with those values and Size set to the largest object
                    // number seen so far plus one. The last such trailer in the file therefore
                    // ends up first.
                    if (pdfCosDictionary != null && pdfCosDictionary.GetKeyValueAsString(PdfNames.Type, "") == "/XRef")
                    {
                        if (pdfCosDictionary[PdfNames.Encrypt] != null)
                        {
                            pdfCosObject = pdfCosDictionary[PdfNames.Encrypt];
                        }
                        if (pdfCosDictionary[PdfNames.ID] != null)
                        {
                            pdfCosObject2 = pdfCosDictionary[PdfNames.ID];
                        }
                        if (pdfCosDictionary[PdfNames.Root] != null)
                        {
                            pdfCosObject3 = pdfCosDictionary[PdfNames.Root];
                        }
                        if (pdfCosDictionary[PdfNames.Info] != null)
                        {
                            pdfCosObject4 = pdfCosDictionary[PdfNames.Info];
                        }
                        if (pdfCosDictionary[PdfNames.Prev] != null)
                        {
                            pdfCosObject5 = pdfCosDictionary[PdfNames.Prev];
                        }
                        PdfCosStream pdfCosStream = new PdfCosStream(pdfCosDictionary.CheckAssembly);
                        pdfCosStream[PdfNames.Size] = new PdfCosNumber((double)(num4 + 1L));
                        // Keeps the original stream's data so AddBuilder can decode its entries
                        // after the scan.
                        PdfCosStream pdfCosStream2 = pdfCosDictionary as PdfCosStream;
                        if (pdfCosStream2 != null)
                        {
                            pdfCosStream.InternalStream = pdfCosStream2.InternalStream;
                        }
                        pdfCosStream[PdfNames.Root] = pdfCosObject3;
                        pdfCosStream[PdfNames.Encrypt] = pdfCosObject;
                        pdfCosStream[PdfNames.Info] = pdfCosObject4;
                        pdfCosStream[PdfNames.Prev] = pdfCosObject5;
                        pdfCosStream[PdfNames.ID] = pdfCosObject2;
                        this.logEnabled.Insert(0, pdfCosStream);
                    }
                }
                // A dictionary met outside any object is read as a classic trailer. Remembered
                // values carry across trailers unless a later one overrides them, and a new
                // dictionary built from them goes to the front of logEnabled.
                if (toolboxQueue == ToolboxQueue.currentGenerator)
                {
                    PdfCosDictionary pdfCosDictionary2 = this.firstId.BuildReference(this.currentGenerator, 0L, 0);
                    if (pdfCosDictionary2[PdfNames.Encrypt] != null)
                    {
                        pdfCosObject = pdfCosDictionary2[PdfNames.Encrypt];
                    }
                    if (pdfCosDictionary2[PdfNames.ID] != null)
                    {
                        pdfCosObject2 = pdfCosDictionary2[PdfNames.ID];
                    }
                    if (pdfCosDictionary2[PdfNames.Root] != null)
                    {
                        pdfCosObject3 = pdfCosDictionary2[PdfNames.Root];
                    }
                    if (pdfCosDictionary2[PdfNames.Info] != null)
                    {
                        pdfCosObject4 = pdfCosDictionary2[PdfNames.Info];
                    }
                    if (pdfCosDictionary2[PdfNames.Prev] != null)
                    {
                        pdfCosObject5 = pdfCosDictionary2[PdfNames.Prev];
                    }
                    PdfCosDictionary pdfCosDictionary3 = new PdfCosDictionary();
                    pdfCosDictionary3[PdfNames.Size] = new PdfCosNumber((double)(num4 + 1L));
                    pdfCosDictionary3[PdfNames.Root] = pdfCosObject3;
                    pdfCosDictionary3[PdfNames.Encrypt] = pdfCosObject;
                    pdfCosDictionary3[PdfNames.Info] = pdfCosObject4;
                    pdfCosDictionary3[PdfNames.Prev] = pdfCosObject5;
                    pdfCosDictionary3[PdfNames.ID] = pdfCosObject2;
                    this.logEnabled.Insert(0, pdfCosDictionary3);
                }
                // One byte is consumed after a token of this kind so the scan keeps moving.
                if (toolboxQueue == ToolboxQueue.lineList)
                {
                    this.childSession.ReadByte();
                }
            }
            while (toolboxQueue != ToolboxQueue.userDataHeader);
            // Sized to the largest object number plus one, so every recorded number fits.
            this.CheckAssembly(num4 + 1L);
            for (int i = 0; i < list.Count; i++)
            {
                long[] array = list[i];
                num2 = array[0];
                num5 = array[1];
                num6 = array[2];
                // Entries are written in file order, so when an object number appears more than
                // once, the later occurrence wins. The normal load works the other way: there the
                // first section read wins.
                this.xrefEntries[num2] = new PdfXrefEntry(num6, (int)num5, 'n');
            }
            for (int j = 0; j < this.logEnabled.Count; j++)
            {
                PdfCosStream pdfCosStream3 = this.logEnabled[j] as PdfCosStream;
                if (pdfCosStream3 != null)
                {
                    int size = pdfCosStream3.GenerateClient("/Size", 0);
                    // Stream trailers then add their entries. AddBuilder only fills empty slots,
                    // so this mainly adds object-stream members that the scan cannot see directly.
                    this.AddBuilder(pdfCosStream3, size, 0);
                }
            }
            // Slot 0 is always reset to a free entry at the end.
            this.xrefEntries[0] = new PdfXrefEntry(0L, 65536, 'f');
            return true;
        }

        /// <summary>
        /// Skips the body of the object whose start token was just read. A dictionary body is
        /// parsed and returned, and for a cross-reference stream, Encrypt and ID are also passed
        /// back through the ref parameters. If a number token follows the dictionary, the reader
        /// moves back so the scan sees the next object's start. Otherwise tokens are skipped until
        /// a stream-data token or a terminating kind. Returns null when the body is not a
        /// dictionary.
        /// </summary>
        private PdfCosDictionary ReplaceMenuItem(ref PdfCosObject encrypt, ref PdfCosObject id)
        {
            ToolboxQueue toolboxQueue;
            long num = 0L;
            long num2 = 0L;
            PdfCosDictionary pdfCosDictionary = null;
            string a = null;
            this.firstId.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
            if (toolboxQueue == ToolboxQueue.currentGenerator)
            {
                pdfCosDictionary = this.firstId.BuildReference(this.currentGenerator, 0L, 0);
                if (pdfCosDictionary == null)
                {
                    throw new PdfInvalidDataException("Cannot parse dictionary.");
                }
                a = pdfCosDictionary.LoadActivity("/Type", "");
                if (a == "/XRef")
                {
                    if (pdfCosDictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = pdfCosDictionary[PdfNames.Encrypt];
                    }
                    if (pdfCosDictionary[PdfNames.ID] != null)
                    {
                        id = pdfCosDictionary[PdfNames.ID];
                    }
                }
                string a2 = pdfCosDictionary.LoadActivity("/Subtype", "");
                num = (long)pdfCosDictionary.GenerateClient("/Length", 0);
                // A zero Length is raised to 1 when Length is indirect or the Subtype is /Image,
                // so the stream-data handling below still runs.
                if (num == 0L)
                {
                    if (pdfCosDictionary[PdfNames.Length] is PdfCosIndirectReference || a2 == "/Image")
                    {
                        num += 1L;
                    }
                }
            }
            long position = this.firstId.ToggleDockingPane.Position;
            this.firstId.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
            if (toolboxQueue == ToolboxQueue.BookType && pdfCosDictionary != null)
            {
                this.firstId.ToggleDockingPane.Position = position;
                return pdfCosDictionary;
            }
            while (toolboxQueue != ToolboxQueue.previousLine && (toolboxQueue != ToolboxQueue.logEnabled && toolboxQueue != ToolboxQueue.lineList && toolboxQueue != ToolboxQueue.userDataHeader))
            {
                this.firstId.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
            }
            if (toolboxQueue == ToolboxQueue.previousLine)
            {
                // Consumes the line end after the data keyword: one byte, plus a 10 that follows a
                // 13. num2 then marks where the data starts.
                int num5 = this.childSession.ReadByte();
                if (num5 == 13)
                {
                    num5 = this.childSession.Peek();
                    if (num5 == 10)
                    {
                        this.childSession.ReadByte();
                    }
                }
                num2 = this.childSession.Position;
                if (num > 0L)
                {
                    // Cross-reference stream data is kept, read as num bytes into a
                    // PdfBlockStream, because ShowView decodes its entries later. Other stream
                    // data is only skipped.
                    if (a == "/XRef")
                    {
                        PdfCosStream pdfCosStream = new PdfCosStream(pdfCosDictionary.CheckAssembly);
                        byte[] array = new byte[num];
                        this.childSession.Read(array, 0, array.Length);
                        PdfBlockStream pdfBlockStream = new PdfBlockStream();
                        pdfBlockStream.Write(array, 0, array.Length);
                        pdfCosStream.InternalStream = pdfBlockStream;
                        pdfCosDictionary = pdfCosStream;
                    }
                    else
                    {
                        // Jumps past the data by Length and checks that a token of the expected
                        // kind follows. If it does not, the data is scanned again from its start,
                        // one byte at a time, with a six-byte window. The scan stops when the
                        // window matches the first six bytes of either marker or the file ends,
                        // leaving the reader just after the match.
                        this.childSession.Position = num2 + num;
                        this.firstId.DeleteSymbol.PrintPackage(this.currentGenerator, out toolboxQueue);
                        if (toolboxQueue != ToolboxQueue.log)
                        {
                            this.childSession.Position = num2;
                            byte[] array2 = new byte[]
                            {
                                101,
                                110,
                                100,
                                115,
                                116,
                                114,
                                101,
                                97,
                                109
                            };
                            byte[] array3 = new byte[]
                            {
                                101,
                                110,
                                100,
                                111,
                                98,
                                106
                            };
                            int num6 = array3.Length;
                            this.childSession.Read(this.currentGenerator, 0, num6);
                            while (!BitmapLayout.CleanOptions(this.currentGenerator, 0, array2, 0, num6) && !BitmapLayout.CleanOptions(this.currentGenerator, 0, array3, 0, num6))
                            {
                                num5 = this.childSession.ReadByte();
                                if (num5 == -1)
                                {
                                    break;
                                }
                                for (int i = 0; i < num6 - 1; i++)
                                {
                                    this.currentGenerator[i] = this.currentGenerator[i + 1];
                                }
                                this.currentGenerator[num6 - 1] = (byte)num5;
                            }
                            num = this.childSession.Position - num2 - (long)num6;
                        }
                    }
                }
            }
            return pdfCosDictionary;
        }

        /// <summary>
        /// Rebuilds the catalog wrapper from trailer 0's Root using only the cached table entry,
        /// without parsing. Does nothing when Root is not a reference. The entry must already be
        /// loaded as a dictionary, or the wrapper is built from null.
        /// </summary>
        internal void NavigateAspect()
        {
            if (this.logEnabled[0][PdfNames.Root] is PdfCosIndirectReference)
            {
                PdfXrefEntry pdfXrefEntry = this.SelectTextFile[((PdfCosIndirectReference)this.logEnabled[0][PdfNames.Root]).ObjectNumber];
                this.currentValues = new ConfigManager(pdfXrefEntry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
