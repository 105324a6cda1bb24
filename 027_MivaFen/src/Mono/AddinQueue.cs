/*
 * Parses a PDF file from a stream. It finds the header and the startxref offset, reads classic
 * xref tables and cross-reference streams into the handlerSet array of PdfXrefEntry, and keeps the
 * trailer dictionaries in lineCollection. InsertIcon parses objects lazily: it seeks the shared
 * stream to an entry's offset, runs the ProjectEventArgs parser and caches the result in that
 * entry. Callers validate the file with ExitQueue, or rebuild the table with ProcessVector, then
 * set a security handler, load the catalog with ReduceEditor and the page root with ExitEditor.
 * After that they walk pages, resources, forms, outlines and name trees, replacing indirect
 * references with resolved objects.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Fonts;
using MivaFen.Core.Cos;
using MivaFen.Core.Shading;
using MivaFen.Core.Security;
using MivaFen.Core.Exceptions;


namespace MivaFen.Mono
{
    /// <summary>
    /// Represents document base file queue.
    /// </summary>
    internal class AddinQueue
    {
        /// <summary>
        /// default buffer size
        /// </summary>
        private byte[] dataInitialized = new byte[5 * 1024 * 1024];

        /// <summary>
        /// Object parser that reads from activeUserData. Both share one read position, so every
        /// parse is preceded by a Seek on activeUserData, as in InsertIcon and DisableStream.
        /// </summary>
        private ProjectEventArgs generatorHandle = null;
        /// <summary>
        /// Catalog wrapper set by ReduceEditor or RegisterConfig. Almost every traversal method
        /// starts from it, so one of those must run first.
        /// </summary>
        private PluginContext lastVariable = null;

        /// <summary>
        /// True when the first cross-reference section read by CloseStore was a stream object
        /// rather than a table; exposed through CopyCommand.
        /// </summary>
        bool syncObjectCount = false;
        /// <summary>
        /// Set once CloseStore has recorded syncObjectCount, so later sections reached through
        /// chained offsets do not change the recorded kind.
        /// </summary>
        private bool rootVersion = false;
        /// <summary>
        /// The three header bytes that follow the %PDF- keyword, filled by SelectDrive and exposed
        /// through CloneDisk.
        /// </summary>
        string optionsToken = null;
        /// <summary>
        /// Offset taken from the startxref line by InsertToolbar. ExitQueue stores it here and only
        /// continues when it is positive.
        /// </summary>
        long uriMap = 0;
        /// <summary>
        /// Dictionary resolved from the catalog's OCProperties entry by OpenIcon.
        /// </summary>
        PdfCosDictionary syncObjectSet = null;
        /// <summary>
        /// AcroForm dictionary resolved by FreeStore; stays null when the catalog has none.
        /// </summary>
        PdfCosDictionary handlerInstance = null;
        /// <summary>
        /// Info dictionary container, set by EditXmlFile only when the first trailer holds an
        /// indirect reference to it.
        /// </summary>
        PdfCosDictionaryContainer nextQuery = null;
        /// <summary>
        /// Trailers and cross-reference streams. CloseStore appends them, so the section found
        /// through startxref sits at index 0 and UncheckTreeNode reads the last one added to follow
        /// its chain. ProcessVector inserts at index 0 instead.
        /// </summary>
        List<PdfCosDictionary> lineCollection = null;
        /// <summary>
        /// Cross-reference table indexed by object number. Each slot holds an offset, a generation,
        /// a type ('n', 'o' or 'f') and the cached parsed object. Slots are filled only while null,
        /// so the first section read for a number wins.
        /// </summary>
        PdfXrefEntry[] handlerSet = null;
        /// <summary>
        /// Page dictionaries in walk order, as collected by SortDomain or ConnectAddin. EditFile
        /// checks it before walking the tree.
        /// </summary>
        List<PdfCosDictionaryContainer> pathID = null;
        /// <summary>
        /// The file stream every read goes through; ProjectEventArgs reads from the same object.
        /// </summary>
        XmlFileTable activeUserData = null;

        /// <summary>
        /// Security handler passed to every object read. Methods that must read before the real
        /// handler is known set it to a new ActivatorScope first.
        /// </summary>
        private PdfSecurityHandler filterList;

        /// <summary>
        /// Page total read by ExitEditor. InsertPage, JoinBookmark and ReplaceStream reject indices
        /// outside 0 to rootLog - 1.
        /// </summary>
        private int rootLog;
        /// <summary>
        /// Original object numbers of leaf page nodes in walk order. ExitPage maps an object number
        /// back to its position in this list.
        /// </summary>
        private List<long> nextFont;

        /// <summary>
        /// Initializes new instance of <see cref="AddinQueue"/> class.
        /// </summary>
        /// <param name="activeUserData">PDF document data.</param>
        internal AddinQueue(Stream activeUserData)
        {
            // The parser is built on the same XmlFileTable, so seeking this.activeUserData
            // positions the parser as well.
            this.activeUserData = new XmlFileTable(activeUserData);
            this.generatorHandle = new ProjectEventArgs(this.activeUserData);
            // lineCollection starts empty. Until at least one trailer is read, DisconnectDomain
            // throws and the methods that read index 0 fail with an index error.
            this.lineCollection = new List<PdfCosDictionary>();
            this.pathID = new List<PdfCosDictionaryContainer>();
            this.nextFont = new List<long>();
        }

        /// <summary>
        /// Picks the security handler from the first trailer. The entry read with
        /// EditComponent(452715) is resolved and its nested references are resolved too.
        /// PdfStandardSecurityHandler.FindDisk then builds the handler from that entry, the
        /// document ID and the password in activeUserData. When the entry is absent, filterList
        /// stays an ActivatorScope.
        /// </summary>
        internal void DisconnectDomain(string activeUserData)
        {
            // With no trailer there is nothing to read the entry from, so an empty lineCollection
            // is reported as invalid data.
            if (this.lineCollection.Count == 0)
            {
                throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(485725));
            }

            PdfCosDictionary encrypt;

            // The entry must be read before the real handler exists, so a new ActivatorScope
            // serves as the handler for that read.
            this.filterList = new ActivatorScope();

            // The entry may be an indirect reference or a direct dictionary; both forms are
            // accepted below.
            PdfCosIndirectReference encryptRef = this.lineCollection[0][EmulatorEventArgs.EditComponent(452715)] as PdfCosIndirectReference;
            if (encryptRef != null)
            {
                encrypt = this.InsertIcon(encryptRef, this.filterList) as PdfCosDictionary;
            }
            else
            {
                encrypt = this.lineCollection[0][EmulatorEventArgs.EditComponent(452715)] as PdfCosDictionary;
            }

            if (encrypt != null)
            {
                // Resolves the references nested inside the dictionary so that FindDisk receives
                // direct values.
                this.TestConnection(encrypt, false, true);

                byte[] id = null;
                // Only the first element of the array is used, and only when the array has at
                // least two elements; otherwise id stays null.
                PdfCosArray idArray = this.lineCollection[0][EmulatorEventArgs.EditComponent(26268)] as PdfCosArray;
                if (idArray != null && idArray.Length > 1)
                {
                    id = (idArray[0] as PdfCosString).BinaryValue;
                }

                this.filterList = PdfStandardSecurityHandler.FindDisk(encrypt, id, activeUserData);
                // Gives the handler to the parser, so objects parsed from now on go through it.
                this.generatorHandle.SearchTemplate = this.filterList;
            }
        }

        /// <summary>
        /// Checks a password against an indirect entry read with EditComponent(452715). Mode 1
        /// calls UncheckFile and mode 2 calls CopyCommand on the handler that NavigateDomain
        /// builds, passing the padding and user password it returns. Any other mode, or a file
        /// without that indirect entry, returns true. The new handler stays in filterList, but
        /// unlike in DisconnectDomain it is not given to the parser's SearchTemplate.
        /// </summary>
        internal bool OpenXmlFile(string activeUserData, int generatorHandle)
        {
            bool success = true;
            this.filterList = new ActivatorScope();

            // Needs at least one trailer in lineCollection, since index 0 is read without a count
            // check. A direct dictionary under this key is ignored here.
            PdfCosIndirectReference encryptRef = this.lineCollection[0][EmulatorEventArgs.EditComponent(452715)] as PdfCosIndirectReference;
            if (encryptRef != null)
            {
                // The resolved object must be a PdfCosDictionaryContainer; a plain dictionary
                // leaves success true.
                PdfCosDictionaryContainer encrypt = this.InsertIcon(encryptRef, this.filterList) as PdfCosDictionaryContainer;
                if (encrypt != null)
                {
                    this.TestConnection(encrypt, false, true);

                    byte[] id = null;
                    PdfCosArray idArray = this.lineCollection[0][EmulatorEventArgs.EditComponent(26268)] as PdfCosArray;
                    if (idArray != null && idArray.Length > 1)
                    {
                        id = (idArray[0] as PdfCosString).BinaryValue;
                    }

                    byte[] padding, userPassword, ownerPassword, userKey, ownerKey;
                    // NavigateDomain returns the padding, both passwords and both keys through out
                    // parameters; only padding and userPassword are used below.
                    this.filterList = PdfStandardSecurityHandler.NavigateDomain(encrypt, id, activeUserData, out padding, out userPassword, out ownerPassword, out userKey, out ownerKey);
                    switch (generatorHandle)
                    {
                        case 1:
                            success = (this.filterList as PdfStandardSecurityHandler).UncheckFile(padding, userPassword);
                            break;
                        case 2:
                            success = (this.filterList as PdfStandardSecurityHandler).CopyCommand(padding, userPassword);
                            break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Loads the catalog from the first trailer's Root reference and wraps it in a
        /// PluginContext. Needs handlerSet built and filterList set. Throws when Root is not an
        /// indirect reference or does not resolve to a container.
        /// </summary>
        internal void ReduceEditor()
        {
            PdfCosIndirectReference rootRef = this.lineCollection[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootRef == null)
            {
                throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(485818));
            }

            PdfCosDictionaryContainer rootContainer = this.InsertIcon(rootRef, this.filterList) as PdfCosDictionaryContainer;
            if (rootContainer == null)
            {
                throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(485895));
            }

            // The wrapper copies the container's CloneOptions into both its CloneOptions and its
            // OriginalObjectNumber, and keeps the file offset recorded when the container was
            // parsed.
            this.lastVariable = new PluginContext(rootContainer);
            this.lastVariable.CloneOptions = rootContainer.CloneOptions;
            this.lastVariable.OriginalObjectNumber = rootContainer.CloneOptions;
            this.lastVariable.FileOffset = rootContainer.FileOffset;
            // Storing the wrapper in the xref slot makes InsertIcon return the wrapper, not the
            // original container, for any later reference to the catalog.
            this.handlerSet[rootContainer.CloneOptions].ReferencedObject = this.lastVariable;
        }

        /// <summary>
        /// Resolves the optional content data reachable from the catalog. Its D dictionary and that
        /// dictionary's ON, OFF and Locked arrays are read, and when they were reached through
        /// references they are written back in place so later readers see direct objects. The top
        /// dictionary itself is only kept in syncObjectSet, not written back into the catalog.
        /// ReduceEditor must have run first.
        /// </summary>
        internal void OpenIcon()
        {
            //get OCG dictionary && optional content configuration dictionary
            this.syncObjectSet = this.lastVariable[PdfNames.OCProperties] as PdfCosDictionary;
            // The entry may be stored directly or as an indirect reference, so the direct form is
            // tried first.
            if (this.syncObjectSet == null)
            {
                PdfCosIndirectReference lockedRef = this.lastVariable[PdfNames.OCProperties] as PdfCosIndirectReference;
                if (lockedRef != null)
                {
                    this.syncObjectSet = this.InsertIcon(lockedRef, this.filterList) as PdfCosDictionary;
                }
            }

            if (this.syncObjectSet != null)
            {
                PdfCosDictionary ocdDictionary = this.syncObjectSet[PdfNames.D] as PdfCosDictionary;
                if (ocdDictionary == null)
                {
                    PdfCosIndirectReference ocdRef = this.syncObjectSet[PdfNames.D] as PdfCosIndirectReference;
                    if (ocdRef != null)
                    {
                        ocdDictionary = this.InsertIcon(ocdRef, this.filterList) as PdfCosDictionary;
                        if (ocdDictionary != null)
                        {
                            this.syncObjectSet[PdfNames.D] = ocdDictionary;
                        }
                    }
                }

                // The three arrays follow one pattern. A direct array is left as is, an indirect
                // one is resolved and replaced, and an unresolvable one leaves the key untouched.
                if (ocdDictionary != null)
                {
                    //OCG array

                    //ON 
                    PdfCosArray ocgArray = ocdDictionary[PdfNames.ON] as PdfCosArray;
                    if (ocgArray == null)
                    {
                        PdfCosIndirectReference ocgArrayRef = ocdDictionary[PdfNames.ON] as PdfCosIndirectReference;
                        if (ocgArrayRef != null)
                        {
                            ocgArray = this.InsertIcon(ocgArrayRef, this.filterList) as PdfCosArray;
                            if (ocgArray != null)
                            {
                                ocdDictionary[PdfNames.ON] = ocgArray;
                            }
                        }
                    }

                    // OFF
                    PdfCosArray ocgOffArray = ocdDictionary[PdfNames.OFF] as PdfCosArray;
                    if (ocgOffArray == null)
                    {
                        PdfCosIndirectReference ocgOffArrayRef = ocdDictionary[PdfNames.OFF] as PdfCosIndirectReference;
                        if (ocgOffArrayRef != null)
                        {
                            ocgOffArray = this.InsertIcon(ocgOffArrayRef, this.filterList) as PdfCosArray;
                            if (ocgOffArray != null)
                            {
                                ocdDictionary[PdfNames.OFF] = ocgOffArray;
                            }
                        }
                    }

                    // Locked
                    PdfCosArray ocgLockedArray = ocdDictionary[PdfNames.Locked] as PdfCosArray;
                    if (ocgLockedArray == null)
                    {
                        PdfCosIndirectReference ocgLockedArrayRef = ocdDictionary[PdfNames.Locked] as PdfCosIndirectReference;
                        if (ocgLockedArrayRef != null)
                        {
                            ocgLockedArray = this.InsertIcon(ocgLockedArrayRef, this.filterList) as PdfCosArray;
                            if (ocgLockedArray != null)
                            {
                                ocdDictionary[PdfNames.Locked] = ocgLockedArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the AcroForm dictionary, its DR dictionary and DR's Font dictionary, writing
        /// resolved DR and Font objects back into their parents. The font dictionary then goes
        /// through TestConnection so that the font objects it references are resolved as well.
        /// handlerInstance stays null when the catalog has no AcroForm.
        /// </summary>
        internal void FreeStore()
        {
            //get acroform
            this.handlerInstance = this.lastVariable[PdfNames.AcroForm] as PdfCosDictionary;
            if (this.handlerInstance == null)
            {
                PdfCosIndirectReference acroFormRef = this.lastVariable[PdfNames.AcroForm] as PdfCosIndirectReference;
                if (acroFormRef != null)
                {
                    this.handlerInstance = this.InsertIcon(acroFormRef, this.filterList) as PdfCosDictionary;
                }
            }

            if (this.handlerInstance != null)
            {
                //get DR
                PdfCosDictionary dr = this.handlerInstance[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    PdfCosIndirectReference drRef = this.handlerInstance[PdfNames.DR] as PdfCosIndirectReference;
                    if (drRef != null)
                    {
                        dr = this.InsertIcon(drRef, this.filterList) as PdfCosDictionary;
                        if (dr != null)
                        {
                            this.handlerInstance[PdfNames.DR] = dr;
                        }
                    }
                }

                if (dr != null)
                {
                    //get Font
                    PdfCosDictionary fontResources = dr[PdfNames.Font] as PdfCosDictionary;
                    if (fontResources == null)
                    {
                        PdfCosIndirectReference fontResourcesRef = dr[PdfNames.Font] as PdfCosIndirectReference;
                        if (fontResourcesRef != null)
                        {
                            fontResources = this.InsertIcon(fontResourcesRef, this.filterList) as PdfCosDictionary;
                            if (fontResources != null)
                            {
                                dr[PdfNames.Font] = fontResources;
                            }
                        }
                    }

                    // Called with its second argument false, so containers reached from the font
                    // dictionary keep their CloneOptions.
                    if (fontResources != null)
                    {
                        //get fonts
                        this.TestConnection(fontResources, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the first trailer's Info reference into nextQuery. A direct Info dictionary, or
        /// none at all, leaves nextQuery unchanged.
        /// </summary>
        internal void EditXmlFile()
        {
            PdfCosIndirectReference infoRef = this.lineCollection[0][PdfNames.Info] as PdfCosIndirectReference;
            if (infoRef != null)
            {
                this.nextQuery = this.InsertIcon(infoRef, this.filterList) as PdfCosDictionaryContainer;
            }
        }

        /// <summary>
        /// Rebuilds the page list. SortDomain first links kids to their parents, then pathID is
        /// cleared, so the list that remains is the one ConnectAddin gathers from a full walk.
        /// ExitEditor must already have stored the page root as a dictionary; an indirect reference
        /// there gives null.
        /// </summary>
        internal void HideSymbol()
        {
            PdfCosDictionary pages = this.lastVariable[PdfNames.Pages] as PdfCosDictionary;

            this.SortDomain(pages);
            // SortDomain appends to pathID as it goes; clearing it here keeps those pages from
            // being listed twice.
            this.pathID.Clear();
            this.ConnectAddin(pages);
        }


        /// <summary>
        /// Resolves the catalog's Pages reference and stores the result back in the catalog, so
        /// later page walks see a dictionary. A plain dictionary is wrapped in a container that
        /// carries the reference's object number. A value that is neither a dictionary nor a
        /// container throws. The integer read through FreeDisk with EditComponent(14248) becomes
        /// rootLog.
        /// </summary>
        internal PdfCosDictionary ExitEditor()
        {
            PdfCosIndirectReference pagesRef = this.lastVariable[PdfNames.Pages] as PdfCosIndirectReference;
            // The catalog's Pages entry must still be an indirect reference. A second call finds
            // the stored container instead and throws.
            if (pagesRef == null)
            {
                throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(485966));
            }

            PdfCosDictionaryContainer pages = null;
            PdfCosObject rootsPage = this.InsertIcon(pagesRef, this.filterList);
            // Cos is the type that containers report elsewhere in this class; both it and a plain
            // dictionary are accepted.
            if (rootsPage == null || (rootsPage.Type != PdfCosObjectType.Dictionary && rootsPage.Type != PdfCosObjectType.Cos))
            {
                throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(486053));
            }

            if (rootsPage.Type == PdfCosObjectType.Dictionary)
            {
                pages = new PdfCosDictionaryContainer(rootsPage as PdfCosDictionary);
                pages.CloneOptions = pagesRef.ObjectNumber;
                pages.OriginalObjectNumber = pagesRef.ObjectNumber;
            }
            else
            {
                pages = rootsPage as PdfCosDictionaryContainer;
            }

            this.lastVariable[PdfNames.Pages] = pages;

            if (pages[PdfNames.Count] != null)
            {
                // A Count held by reference is replaced in the container by its resolved object.
                if (pages[PdfNames.Count].Type == PdfCosObjectType.IndirectReference)
                {
                    PdfCosObject pageCount = this.InsertIcon(pages[PdfNames.Count] as PdfCosIndirectReference, this.filterList);
                    pages[PdfNames.Count] = pageCount;
                }
            }

            this.rootLog = pages.FreeDisk(EmulatorEventArgs.EditComponent(14248));

            return pages;
        }

        /// <summary>
        /// Walks the page tree from a node, resolving indirect kids into dictionaries and setting
        /// each kid's Parent to the node, so later inheritance walks can follow direct parents. A
        /// node whose Kids length differs from the integer read with EditComponent(14248) is
        /// treated as having subtrees and is recursed into. A node whose lengths match has its kids
        /// appended to pathID. Example: a node with value 10 and two kids recurses into both; one
        /// with value 3 and three kids lists all three.
        /// </summary>
        private void SortDomain(PdfCosDictionary activeUserData)
        {
            // The key read with EditComponent(486126) marks a node as being visited. Finding it
            // already set means the walk has come back to this node, so it stops here.
            if (activeUserData[EmulatorEventArgs.EditComponent(486126)] != null)
            {
                return;
            }

            // The mark is set before descending, so a kid that points back to this node returns at
            // the check above.
            activeUserData[EmulatorEventArgs.EditComponent(486126)] = PdfCosNull.ShowControl;

            PdfCosArray kids = activeUserData[PdfNames.Kids] as PdfCosArray;
            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = activeUserData[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsRef != null)
                {
                    kids = this.InsertIcon(kidsRef, this.filterList) as PdfCosArray;
                }
            }
            int length = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(14248));
            if (kids != null)
            {
                // Comparing the length of Kids with the node's integer decides whether the kids
                // are subtrees or entries to list.
                if (kids.Length != length)
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;
                        if (reference != null)
                        {
                            PdfCosDictionary kid = this.InsertIcon(reference, this.filterList) as PdfCosDictionary;
                            if (kid != null)
                            {
                                kid[PdfNames.Parent] = activeUserData;
                                kids[i] = kid;
                                this.SortDomain(kid);
                            }
                        }
                    }

                    kids.FindDisk = false;
                }
                else
                {
                    for (int i = 0; i < kids.Length; i++)
                    {
                        // In this branch only kids that are already dictionaries are listed; kids
                        // still held as indirect references are skipped.
                        PdfCosDictionary page = kids[i] as PdfCosDictionary;
                        if (page != null)
                        {
                            page[PdfNames.Parent] = activeUserData;

                            PdfCosDictionaryContainer container = page as PdfCosDictionaryContainer;
                            if (container == null)
                            {
                                // Plain dictionaries are wrapped so that pathID holds containers
                                // only; the wrapper is not put back into Kids here.
                                container = new PdfCosDictionaryContainer(page);
                            }

                            this.pathID.Add(container);
                        }
                    }
                }
            }

            // ExitPage is called with the marker key once the node's kids are done.
            activeUserData.ExitPage(EmulatorEventArgs.EditComponent(486126));
            activeUserData.FindDisk = false;
        }

        /// <summary>
        /// Walks the whole page tree recursively. Kids and the node's Parent are resolved in place,
        /// every node without Kids is appended to pathID, and its original object number is added
        /// to nextFont. Kids that cannot be resolved are removed, and each ancestor's Count is
        /// lowered by one. A leaf that is a plain dictionary is wrapped in a container and, when
        /// its parent is a container listing it in Kids, swapped in there.
        /// </summary>
        internal void ConnectAddin(PdfCosDictionary activeUserData)
        {
            if (activeUserData[EmulatorEventArgs.EditComponent(486126)] != null)
            {
                return;
            }

            bool forceChanges = false;

            activeUserData[EmulatorEventArgs.EditComponent(486126)] = PdfCosNull.ShowControl;

            PdfCosArray kids = activeUserData[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = activeUserData[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsRef != null)
                {
                    kids = this.InsertIcon(kidsRef, this.filterList) as PdfCosArray;
                }
            }

            // A Parent still held as a reference is replaced by the resolved object, which
            // PrintRegistry, PublishAssistant and SplitAssembly later follow directly.
            PdfCosIndirectReference parentRef = activeUserData[PdfNames.Parent] as PdfCosIndirectReference;
            if (parentRef != null)
            {
                activeUserData[PdfNames.Parent] = this.InsertIcon(parentRef, this.filterList);
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            kid = this.InsertIcon(reference, this.filterList) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        // Writes the resolved kid back, so the array holds dictionaries from now
                        // on.
                        kids[i] = kid;
                        this.ConnectAddin(kid);
                    }
                    else
                    {
                        // After a removal the next kid moves into index i, so i is decremented to
                        // avoid skipping it. Example: with five kids and kid 2 broken, kid 3
                        // becomes kid 2 and is handled in the next pass.
                        kids.RemoveAt(i);
                        i--;

                        PdfCosDictionary parent = activeUserData;
                        
                        // Climbs through direct or indirect Parent entries, lowering each
                        // ancestor's Count by one; a Count of 0 stays 0.
                        while (parent != null)
                        {
                            int  count = parent.FreeDisk(PdfNames.Count);
                            if (count != 0)
                            {
                                --count;
                                parent[PdfNames.Count] = new PdfCosNumber(count);
                            }

                            PdfCosDictionary nextParent = parent[PdfNames.Parent] as PdfCosDictionary;
                            if (nextParent == null)
                            {
                                PdfCosIndirectReference parentReference = parent[PdfNames.Parent] as PdfCosIndirectReference;
                                if (parentReference != null)
                                {
                                    nextParent = this.InsertIcon(parentReference, this.filterList) as PdfCosDictionary;
                                }
                            }

                            parent = nextParent;
                        }
                    }
                }
                kids.FindDisk = false;
            }
            else
            {
                PdfCosDictionaryContainer pageContainer = activeUserData as PdfCosDictionaryContainer;
                if (pageContainer == null)
                {
                    //pdfcosdictionarycontainer
                    pageContainer = new PdfCosDictionaryContainer(activeUserData);

                    //parent
                    PdfCosDictionaryContainer parent = pageContainer[PdfNames.Parent] as PdfCosDictionaryContainer;
                    // Only a parent already held as a container is searched. An indirect or
                    // plain-dictionary parent leaves Kids pointing at the unwrapped dictionary.
                    if (parent != null)
                    {
                        PdfCosArray parentKids = parent[PdfNames.Kids] as PdfCosArray;
                        if (parentKids != null)
                        {
                            // IndexOf looks for the original dictionary, since that is what Kids
                            // holds before the swap.
                            int index = parentKids.IndexOf(activeUserData);
                            if (index != -1)
                            {
                                parentKids[index] = pageContainer;
                                pageContainer.ExitPage(EmulatorEventArgs.EditComponent(486126));
                                forceChanges = true;
                            }
                        }
                    }
                }

                // Every leaf reaches pathID in walk order, and EditFile indexes pages by that
                // order.
                this.pathID.Add(pageContainer);
                if (pageContainer != null)
                {
                    this.nextFont.Add(pageContainer.OriginalObjectNumber);
                }
            }

            activeUserData.ExitPage(EmulatorEventArgs.EditComponent(486126));
            // FindDisk ends true only for a leaf that was wrapped and swapped into its parent's
            // Kids; every other node ends with it false.
            activeUserData.FindDisk = forceChanges;
        }

        /// <summary>
        /// Collects leaf page object numbers into nextFont, starting at the catalog's page root.
        /// ExitEditor must have stored that root as a dictionary first.
        /// </summary>
        internal void LoadConnection()
        {
            PdfCosDictionary pages = this.lastVariable[PdfNames.Pages] as PdfCosDictionary;

            this.LoadConnection(pages);
        }

        /// <summary>
        /// Root step of the nextFont walk. Its kids are resolved in place and handed to
        /// ConnectAddin, which also appends to pathID. A root without Kids is recorded as the only
        /// page. Unlike in ConnectAddin, kids that fail to resolve stay in the array.
        /// </summary>
        private void LoadConnection(PdfCosDictionary activeUserData)
        {
            if (activeUserData[EmulatorEventArgs.EditComponent(486126)] != null)
            {
                return;
            }

            activeUserData[EmulatorEventArgs.EditComponent(486126)] = PdfCosNull.ShowControl;

            PdfCosArray kids = activeUserData[PdfNames.Kids] as PdfCosArray;

            if (kids == null)
            {
                PdfCosIndirectReference kidsRef = activeUserData[PdfNames.Kids] as PdfCosIndirectReference;
                if (kidsRef != null)
                {
                    kids = this.InsertIcon(kidsRef, this.filterList) as PdfCosArray;
                }
            }

            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                    PdfCosDictionary kid = kids[i] as PdfCosDictionary;

                    if (kid == null)
                    {
                        PdfCosIndirectReference reference = kids[i] as PdfCosIndirectReference;

                        if (reference != null)
                        {
                            kid = this.InsertIcon(reference, this.filterList) as PdfCosDictionary;
                        }
                    }

                    if (kid != null)
                    {
                        kids[i] = kid;
                        this.ConnectAddin(kid);
                    }
                }

                kids.FindDisk = false;
            }
            else
            {
                // A root with no Kids must be a PdfCosDictionaryContainer here, since its
                // OriginalObjectNumber is read directly.
                this.nextFont.Add((activeUserData as PdfCosDictionaryContainer).OriginalObjectNumber);
            }

            activeUserData.ExitPage(EmulatorEventArgs.EditComponent(486126));

            activeUserData.FindDisk = false;
        }

        /// <summary>
        /// Eagerly loads every xref entry that has no cached object. Regular objects are parsed at
        /// their offset. A stream whose data was not read along with it and whose Length is a
        /// reference gets that length resolved and its data read at once. Entries stored in object
        /// streams are filled by unpacking their container with FreeDisk, and free entries get the
        /// null object.
        /// </summary>
        internal void DisableStream()
        {
            for (int objNumber = 0; objNumber < this.handlerSet.Length; objNumber++)
            {
                if (this.handlerSet[objNumber] != null)
                {
                    if (this.handlerSet[objNumber].ReferencedObject == null)
                    {
                        switch (this.handlerSet[objNumber].Type)
                        {
                            case 'n'://regular pdf object
                                // Seeking the file stream positions the parser, which reads the
                                // object there using the shared buffer.
                                this.activeUserData.Seek(this.handlerSet[objNumber].Offset, SeekOrigin.Begin);
                                this.handlerSet[objNumber].ReferencedObject = this.generatorHandle.LoadPath(this.dataInitialized, true);

                                PdfCosStream currentStream = this.handlerSet[objNumber].ReferencedObject as PdfCosStream;
                                if (currentStream == null)
                                {
                                    continue;
                                }

                                // SearchEditor is the file position the stream data is later read
                                // from; a value of 0 or less gives nowhere to read.
                                if (currentStream.SearchEditor <= 0)
                                {
                                    continue;
                                }

                                // Data that is already present needs no second read.
                                if (currentStream.InternalStream != null)
                                {
                                    continue;
                                }

                                // Only streams whose Length is an indirect reference are read in
                                // this loop.
                                PdfCosIndirectReference lengthReference = currentStream[PdfNames.Length] as PdfCosIndirectReference;
                                if (lengthReference == null)
                                {
                                    continue;
                                }

                                //get length object
                                PdfCosNumber length = this.InsertIcon(lengthReference, this.filterList) as PdfCosNumber;
                                // When the length object cannot be resolved, the stream's own
                                // Width and Height give a size of width × height × 3. Example:
                                // Width 100 and Height 50 give 15000.
                                if (length == null)
                                {
                                    int width = currentStream.FreeDisk(PdfNames.Width);
                                    int height = currentStream.FreeDisk(PdfNames.Height);
                                    length = new PdfCosNumber(width * height * 3);
                                }

                                if (length == null)
                                {
                                    continue;
                                }

                                long position = this.activeUserData.Seek(currentStream.SearchEditor, SeekOrigin.Begin);
                                int bufferSize = (int)length.Value;

                                // ListOutline receives the length, the stream's CloneOptions and
                                // SequenceNumber, filterList and the shared buffer, and its result
                                // becomes the stream data.
                                currentStream.InternalStream = this.generatorHandle.ListOutline(bufferSize, (int)currentStream.CloneOptions, (int)currentStream.SequenceNumber, this.filterList, this.dataInitialized);
                                break;
                            case 'o'://pdf object in object stream
                                // For an object-stream entry, Offset holds the number of the
                                // containing stream, which is then resolved as an object of its
                                // own.
                                PdfCosIndirectReference newRef = new PdfCosIndirectReference((int)this.handlerSet[objNumber].Offset, 0);
                                PdfCosStream stream = this.InsertIcon(newRef, this.filterList) as PdfCosStream;
                                if (stream != null)
                                {
                                    // FreeDisk parses every object the container holds, so one
                                    // call can fill many slots besides objNumber.
                                    this.FreeDisk(stream, objNumber);
                                }
                                break;
                            case 'f':
                                this.handlerSet[objNumber].ReferencedObject = PdfCosNull.ShowControl;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every uncached entry, like DisableStream, but regular streams whose data was not
        /// read are collected and handed to ClearAssistant at the end, which can derive lengths
        /// from the positions of other objects. Object streams get their data read at once, because
        /// the entries stored in them can only be unpacked from that data.
        /// </summary>
        internal void FormatAssembly()
        {
            Dictionary<int, PdfCosStream> postponedStreams = new Dictionary<int, PdfCosStream>();

            for (int objNumber = 0; objNumber < this.handlerSet.Length; objNumber++)
            {
                if (this.handlerSet[objNumber] != null)
                {
                    if (this.handlerSet[objNumber].ReferencedObject == null)
                    {
                        switch (this.handlerSet[objNumber].Type)
                        {
                            case 'n'://regular pdf object
                                this.activeUserData.Seek(this.handlerSet[objNumber].Offset, SeekOrigin.Begin);
                                this.handlerSet[objNumber].ReferencedObject = this.generatorHandle.LoadPath(this.dataInitialized, true);
                                PdfCosStream currentStream = this.handlerSet[objNumber].ReferencedObject as PdfCosStream;
                                if (currentStream == null)
                                {
                                    continue;
                                }

                                if (currentStream.SearchEditor <= 0)
                                {
                                    continue;
                                }

                                // A stream that already has non-empty data is done; an empty one
                                // is postponed like a missing one.
                                if (currentStream.InternalStream != null)
                                {
                                    if (currentStream.InternalStream.Length != 0)
                                    {
                                        continue;
                                    }
                                }

                                postponedStreams[objNumber] = currentStream;
                                break;
                            case 'o'://pdf object in object stream
                                PdfCosIndirectReference newRef = new PdfCosIndirectReference((int)this.handlerSet[objNumber].Offset, 0);
                                PdfCosStream stream = this.InsertIcon(newRef, this.filterList) as PdfCosStream;
                                if (stream != null)
                                {
                                    // An object stream needs its data before FreeDisk can unpack
                                    // it, so its Length is resolved and the data read here rather
                                    // than later in ClearAssistant.
                                    if (stream.InternalStream == null)
                                    {
                                        //load internal stream of object stream only
                                        PdfCosIndirectReference lengthRef = stream[PdfNames.Length] as PdfCosIndirectReference;
                                        if (lengthRef != null)
                                        {
                                            PdfCosNumber length = this.InsertIcon(lengthRef, this.filterList) as PdfCosNumber;
                                            if (length != null)
                                            {
                                                long position = this.activeUserData.Seek(stream.SearchEditor, SeekOrigin.Begin);

                                                int bufferSize = (int)length.Value;
                                                stream.InternalStream = this.generatorHandle.ListOutline(bufferSize, (int)stream.CloneOptions, (int)stream.SequenceNumber, this.filterList, this.dataInitialized);

                                                // If the container was postponed earlier as a
                                                // regular object, its entry is dropped because its
                                                // data now exists.
                                                postponedStreams.Remove((int)stream.OriginalObjectNumber);
                                            }
                                        }
                                    }

                                    // Still no data, for instance when Length is direct or does
                                    // not resolve, means the entries inside cannot be unpacked in
                                    // this pass.
                                    if (stream.InternalStream == null)
                                    {
                                        continue;
                                    }

                                    this.FreeDisk(stream, objNumber);
                                }
                                break;
                            case 'f':
                                this.handlerSet[objNumber].ReferencedObject = PdfCosNull.ShowControl;
                                break;
                        }
                    }
                }
            }

            // ClearAssistant runs once after the loop, so every offset in handlerSet is known when
            // the bounds are computed.
            if (postponedStreams.Count > 0)
            {
                this.ClearAssistant(postponedStreams);
            }
        }

        /// <summary>
        /// Reads the data of streams whose length was missing or doubtful. For each stream, the
        /// next larger offset among all xref slots bounds the data. When the declared length is 0,
        /// or more than 8 bytes short of that bound, the bound is used instead. The data is then
        /// read without decryption, trimmed at the last endstream found, and decrypted with
        /// filterList. Otherwise the declared length is read directly.
        /// </summary>
        private void ClearAssistant(Dictionary<int, PdfCosStream> activeUserData)
        {
            long[] offsets = this.ReplaceTextFile();
            foreach (KeyValuePair<int, PdfCosStream> pair in activeUserData)
            {
                PdfCosStream codingStream = pair.Value;
                // The value read with EditComponent(439) is compared further down with the one
                // from EditComponent(12840), to decide whether a computed length forces the
                // careful read.
                string streamType = codingStream.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
                PdfCosNumber length = null;
                PdfCosIndirectReference lengthReference = codingStream[PdfNames.Length] as PdfCosIndirectReference;
                
                // A length held by reference is resolved; a missing or unresolvable one counts as
                // 0.
                if (lengthReference != null)
                {
                    length = this.InsertIcon(lengthReference, this.filterList) as PdfCosNumber;
                }
                else
                {
                    length = codingStream[PdfNames.Length] as PdfCosNumber;
                }

                if (length == null)
                {
                    length = new PdfCosNumber(0);
                }

                bool calculatedLength = false;

                // The file is positioned at the data start before any of the reads below.
                this.activeUserData.Seek(codingStream.SearchEditor, SeekOrigin.Begin);
                int bufferSize = (int)length.Value;

                int calculatedBuffer = 0;
                // The stream's own xref offset is looked up in the sorted list so that the next
                // offset can be found.
                long offset = this.handlerSet[pair.Key].Offset;
                int offsetIndex = Array.IndexOf(offsets, offset);
                // Inside this block, all entries equal to the offset are skipped, so the bound is
                // the next strictly larger one. Example: sorted [0, 0, 120, 900, 900, 1600] with
                // offset 900 stops at 1600.
                if (offsetIndex != -1)
                {
                    while (offsetIndex < offsets.Length && offsets[offsetIndex] == offset) offsetIndex++;

                    if (offsetIndex >= offsets.Length)
                    {
                        // For the last object in the file, the bound is the end of the parser's
                        // stream.
                        calculatedBuffer = (int)(this.generatorHandle.OpenPackage.Length - codingStream.SearchEditor);
                    }
                    else
                    {
                        // Example: data starting at 950 with the next object at 1600 gives
                        // calculatedBuffer 650.
                        calculatedBuffer = (int)(offsets[offsetIndex] - codingStream.SearchEditor);
                    }

                    // Only a declared length of 0 is replaced by the bound here; calculatedLength
                    // records that the length was computed.
                    if (bufferSize == 0)
                    {
                        bufferSize = calculatedBuffer;
                        calculatedLength = true;
                    }
                }

                // A computed length forces the careful read unless the stream's type value equals
                // the one read with EditComponent(12840).
                bool forceChanges = (streamType != EmulatorEventArgs.EditComponent(12840)) && calculatedLength;

                if (bufferSize > 0)
                {
                    // The length of the string read with EditComponent(486143) is taken off the
                    // bound before the comparisons below.
                    calculatedBuffer = calculatedBuffer - EmulatorEventArgs.EditComponent(486143).Length;
                    // A declared length more than 8 bytes short of the bound is replaced by the
                    // bound. Example: declared 100 and bound 650 give 650 > 108, so 650 bytes are
                    // read.
                    if (calculatedBuffer > bufferSize + 8)
                    {
                        forceChanges = true;
                        bufferSize = calculatedBuffer;
                    }

                    // A bound of exactly 0 after the subtraction gives an empty stream.
                    if (calculatedBuffer == 0)
                    {
                        codingStream.InternalStream = new PdfBlockStream();
                    }
                    else
                    {
                        if (forceChanges)
                        {
                            // This read uses a new ActivatorScope, so the raw bytes can be trimmed
                            // before filterList is applied.
                            codingStream.InternalStream = this.generatorHandle.ListOutline(bufferSize, (int)codingStream.CloneOptions, (int)codingStream.SequenceNumber, new ActivatorScope(), this.dataInitialized);

                            //correctly set stream length
                            byte[] lenghtKeyword = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] buffer = new byte[lenghtKeyword.Length];

                            // Searches backward from the end for endstream and truncates the data
                            // at the first match, dropping the keyword and anything after it.
                            if (codingStream.InternalStream.Length > lenghtKeyword.Length)
                            {
                                long position = codingStream.InternalStream.Length - lenghtKeyword.Length;
                                while (position > 0)
                                {
                                    codingStream.InternalStream.Position = position;
                                    int num = codingStream.InternalStream.Read(buffer, 0, buffer.Length);
                                    if (ImageToken.ClearPlugin(lenghtKeyword, 0, buffer, 0, lenghtKeyword.Length))
                                    {
                                        break;
                                    }

                                    position--;
                                }

                                // With no match, position ends at 0; the data is then cleared only
                                // when it is 21 bytes or shorter, and kept otherwise.
                                if (position > 0)
                                {
                                    codingStream.InternalStream.SetLength(position);
                                }
                                else if (codingStream.InternalStream.Length <= 21)
                                {
                                    codingStream.InternalStream.SetLength(0);
                                }
                            }
                            else
                            {
                                // Data no longer than the keyword cannot contain it and is
                                // cleared.
                                codingStream.InternalStream.SetLength(0);
                            }

                            // Decryption comes after trimming and is applied only to non-empty
                            // data, and only when the handler is not an ActivatorScope.
                            if (codingStream.InternalStream.Length > 0 && this.filterList is ActivatorScope == false)
                            {
                                codingStream.InternalStream = this.filterList.ConnectAddin(codingStream.InternalStream, (int)codingStream.CloneOptions, (int)codingStream.SequenceNumber) as PdfStream;
                            }
                        }
                        else
                        {
                            // When the declared length stands, the data is read through filterList
                            // in one step.
                            codingStream.InternalStream = this.generatorHandle.ListOutline(bufferSize, (int)codingStream.CloneOptions, (int)codingStream.SequenceNumber, this.filterList, this.dataInitialized);
                        }
                    }
                }
                else
                {
                    //we cant calculate or read stream - just insert empty stream also means according to pdf specification end stream keyword are optional
                    codingStream.InternalStream = new PdfBlockStream();
                }
            }
        }

        /// <summary>
        /// Returns the offsets of all xref slots in ascending order. Empty slots contribute 0, so
        /// zeros gather at the front. The array has one value per slot.
        /// </summary>
        private long[] ReplaceTextFile()
        {
            long[] offsets = new long[this.handlerSet.Length];

            for (int i = 0; i < this.handlerSet.Length; i++)
            {
                if (this.handlerSet[i] != null)
                {
                    offsets[i] = this.handlerSet[i].Offset;
                }
            }

            // sort
            Array.Sort(offsets);
            return offsets;
        }

        /// <summary>
        /// Resolves a named entry of the catalog, falling back to the catalog's Names dictionary
        /// when the catalog lacks it. A Names entry held by reference is resolved and stored back
        /// in the catalog on the way. The resolved value is written into whichever dictionary held
        /// it, and dictionaries, containers and arrays also go through TestConnection so that
        /// nested references are resolved.
        /// </summary>
        internal void BatchBuildEditor(string containerName)
        {
            PdfCosDictionary catalog = lastVariable;
            PdfCosObject dictContainer = catalog[containerName];

            if (dictContainer == null)
            {
                PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;
                if (names == null)
                {
                    PdfCosIndirectReference namesRef = lastVariable[PdfNames.Names] as PdfCosIndirectReference;
                    if (namesRef != null)
                    {
                        names = this.InsertIcon(namesRef, this.filterList) as PdfCosDictionary;

                        if (names != null)
                        {
                            lastVariable[PdfNames.Names] = names;
                        }
                    }
                }

                if (names != null)
                {
                    catalog = names;
                    dictContainer = catalog[containerName];
                }
            }

            if (dictContainer != null)
            {
                if (dictContainer.Type == PdfCosObjectType.IndirectReference)
                {
                    dictContainer = this.InsertIcon(dictContainer as PdfCosIndirectReference, this.filterList);
                }
            }

            if (dictContainer != null)
            {
                // catalog is either the catalog itself or its Names dictionary, depending on where
                // containerName was found.
                catalog[containerName] = dictContainer;
                if (dictContainer.Type == PdfCosObjectType.Cos || dictContainer.Type == PdfCosObjectType.Dictionary || dictContainer.Type == PdfCosObjectType.Array)
                {
                    this.TestConnection(dictContainer, false, true);
                }
            }
        }

        /// <summary>
        /// Links the page tree's kids to their parents with SortDomain, then resolves the catalog's
        /// Outlines dictionary. That dictionary goes through TestConnection with its second
        /// argument true, so containers reached from it get CloneOptions 0 and FindDisk true.
        /// Returns null when there is no outlines dictionary.
        /// </summary>
        internal PdfCosDictionary InsertDrive()
        {
            this.SortDomain(lastVariable[PdfNames.Pages] as PdfCosDictionary);

            PdfCosDictionary outlines = lastVariable[PdfNames.Outlines] as PdfCosDictionary;
            if (outlines == null)
            {
                PdfCosIndirectReference outlinesRef = lastVariable[PdfNames.Outlines] as PdfCosIndirectReference;
                if (outlinesRef != null)
                {
                    outlines = this.InsertIcon(outlinesRef, this.filterList) as PdfCosDictionary;
                }
            }

            if (outlines != null)
            {
                this.TestConnection(outlines, true, true);
            }

            return outlines;
        }

        /// <summary>
        /// Resolves the Names dictionary, storing it back in the catalog, and its JavaScript entry.
        /// The resolved entry is written into Names and passed through TestConnection with its
        /// second argument true. Nothing happens when either level is missing.
        /// </summary>
        internal void SelectProject()
        {
            PdfCosDictionary names = lastVariable[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesRef = lastVariable[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRef != null)
                {
                    names = this.InsertIcon(namesRef, this.filterList) as PdfCosDictionary;

                    if (names != null)
                    {
                        lastVariable[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary javascript = names[PdfNames.JavaScript] as PdfCosDictionary;
                if (javascript == null)
                {
                    PdfCosIndirectReference javascriptRef = names[PdfNames.JavaScript] as PdfCosIndirectReference;
                    if (javascriptRef != null)
                    {
                        javascript = this.InsertIcon(javascriptRef, this.filterList) as PdfCosDictionary;
                    }
                }

                if (javascript != null)
                {
                    names[PdfNames.JavaScript] = javascript;
                    this.TestConnection(javascript, true, true);
                }
            }
        }

        /// <summary>
        /// Follows the same path as SelectProject for the EmbeddedFiles entry. unicodeNames becomes
        /// TestConnection's third argument, which is passed as the third argument of every
        /// InsertIcon call made there.
        /// </summary>
        internal void BatchBuildStub(bool unicodeNames)
        {
            PdfCosDictionary names = lastVariable[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesRef = lastVariable[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRef != null)
                {
                    names = this.InsertIcon(namesRef, this.filterList) as PdfCosDictionary;
                    if (names != null)
                    {
                        lastVariable[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary embeddedFiles = names[PdfNames.EmbeddedFiles] as PdfCosDictionary;
                if (embeddedFiles == null)
                {
                    PdfCosIndirectReference embeddedFilesRef = names[PdfNames.EmbeddedFiles] as PdfCosIndirectReference;
                    if (embeddedFilesRef != null)
                    {
                        embeddedFiles = this.InsertIcon(embeddedFilesRef, this.filterList) as PdfCosDictionary;
                    }
                }

                if (embeddedFiles != null)
                {
                    names[PdfNames.EmbeddedFiles] = embeddedFiles;
                    this.TestConnection(embeddedFiles, true, unicodeNames);
                }
            }
        }

        /// <summary>
        /// Follows the same path as SelectProject for the Dests entry of the Names dictionary.
        /// </summary>
        internal void CopyPath()
        {
            PdfCosDictionary names = lastVariable[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                PdfCosIndirectReference namesRef = lastVariable[PdfNames.Names] as PdfCosIndirectReference;
                if (namesRef != null)
                {
                    names = this.InsertIcon(namesRef, this.filterList) as PdfCosDictionary;
                    
                    if (names != null)
                    {
                        lastVariable[PdfNames.Names] = names;
                    }
                }
            }

            if (names != null)
            {
                PdfCosDictionary destinations = names[PdfNames.Dests] as PdfCosDictionary;
                if (destinations == null)
                {
                    PdfCosIndirectReference destinationsRef = names[PdfNames.Dests] as PdfCosIndirectReference;
                    if (destinationsRef != null)
                    {
                        destinations = this.InsertIcon(destinationsRef, this.filterList) as PdfCosDictionary;
                    }
                }

                if (destinations != null)
                {
                    names[PdfNames.Dests] = destinations;
                    this.TestConnection(destinations, true, true);
                }
            }
        }

        /// <summary>
        /// Loads the page at pageIndex and resolves its entries key by key. Annotations are
        /// processed only when withAnnotations is true, and contents only when removeFontsAndImages
        /// is true. Resources and six of their sub-entries are resolved, Group goes through
        /// TestConnection, and any other indirect value is replaced by its object. Throws
        /// ArgumentOutOfRangeException for an index outside 0 to rootLog - 1.
        /// </summary>
        internal PdfCosDictionary JoinBookmark(int pageIndex, bool withAnnotations, bool removeFontsAndImages)
        {
            if (pageIndex < 0 || pageIndex >= this.rootLog)
            {
                throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(486180));
            }

            PdfCosDictionary pageDictionary = this.InsertPage(pageIndex);
            foreach (string key in pageDictionary.Keys)
            {
                // The branch keyed by EditComponent(16713) works on PdfNames.Annots and resolves
                // everything under it.
                if (key == EmulatorEventArgs.EditComponent(16713))
                {
                    if (withAnnotations == false)
                    {
                        continue;
                    }

                    // convert dictionaries and arrays to PdfCosDictionaryContainer because this data is required for annotation NeedAppearances
                    this.TestConnection(pageDictionary[PdfNames.Annots], false, true);
                }
                else if (key == EmulatorEventArgs.EditComponent(451928))
                {
                    if (removeFontsAndImages == false)
                    {
                        continue;
                    }

                    // This branch works on PdfNames.Contents; a direct value is left alone.
                    PdfCosObject pageContentsObject = pageDictionary[PdfNames.Contents];

                    if (pageContentsObject.Type != PdfCosObjectType.IndirectReference)
                    {
                        continue;
                    }

                    PdfCosIndirectReference pageContentsReference = pageContentsObject as PdfCosIndirectReference;

                    long objectNumber = pageContentsReference.ObjectNumber;

                    // objectNumber is taken before resolving, so the slot of the referenced object
                    // can be cleared below.
                    pageContentsObject = this.InsertIcon(pageContentsReference, this.filterList);

                    // page content streams are not required
                    if (pageContentsObject.Type == PdfCosObjectType.Cos)
                    {

                        // Clearing the cached object makes the next InsertIcon for this number
                        // parse it again from the file. A single content object is replaced by a
                        // one-element array holding its reference.
                        this.handlerSet[objectNumber].ReferencedObject = null;
                        PdfCosArray tempPageContents = new PdfCosArray();
                        tempPageContents.Add(pageContentsReference);
                        pageDictionary[PdfNames.Contents] = tempPageContents;
                    }
                    else if (pageContentsObject.Type == PdfCosObjectType.Array)
                    {
                        // An array of contents takes the place of the reference, and its cached
                        // copy in the slot is dropped the same way.
                        this.handlerSet[objectNumber].ReferencedObject = null;
                        pageDictionary[PdfNames.Contents] = pageContentsObject;
                    }
                }
                else if (key == EmulatorEventArgs.EditComponent(455852))
                {
                    // This branch works on PdfNames.Resources; it is skipped when the value
                    // resolves to nothing.
                    PdfCosObject resourcesObject = pageDictionary[PdfNames.Resources];

                    if (resourcesObject.Type == PdfCosObjectType.IndirectReference)
                    {
                        resourcesObject = this.InsertIcon(resourcesObject as PdfCosIndirectReference, this.filterList);
                    }

                    if (resourcesObject == null)
                    {
                        continue;
                    }

                    pageDictionary[PdfNames.Resources] = resourcesObject;

                    PdfCosDictionary paggod = resourcesObject as PdfCosDictionary;

                    // resolve indirect entries of page resources
                    PdfCosIndirectReference fontRef = paggod[PdfNames.Font] as PdfCosIndirectReference;
                    // Each sub-entry is resolved only when it is stored by reference; direct
                    // values stay as they are.
                    if (fontRef != null)
                    {
                        paggod[PdfNames.Font] = this.InsertIcon(fontRef, this.filterList);
                    }

                    PdfCosIndirectReference xobjectRef = paggod[PdfNames.XObject] as PdfCosIndirectReference;
                    if (xobjectRef != null)
                    {
                        paggod[PdfNames.XObject] = this.InsertIcon(xobjectRef, this.filterList);
                    }

                    PdfCosIndirectReference colorspaceRef = paggod[PdfNames.ColorSpace] as PdfCosIndirectReference;
                    if (colorspaceRef != null)
                    {
                        paggod[PdfNames.ColorSpace] = this.InsertIcon(colorspaceRef, this.filterList);
                    }

                    PdfCosIndirectReference patternRef = paggod[PdfNames.Pattern] as PdfCosIndirectReference;
                    if (patternRef != null)
                    {
                        paggod[PdfNames.Pattern] = this.InsertIcon(patternRef, this.filterList);
                    }

                    PdfCosIndirectReference shadingRef = paggod[PdfNames.Shading] as PdfCosIndirectReference;
                    if (shadingRef != null)
                    {
                        paggod[PdfNames.Shading] = this.InsertIcon(shadingRef, this.filterList);
                    }

                    PdfCosIndirectReference propertiesRef = paggod[PdfNames.Properties] as PdfCosIndirectReference;
                    if (propertiesRef != null)
                    {
                        paggod[PdfNames.Properties] = this.InsertIcon(propertiesRef, this.filterList);
                    }

                    // page resources are tested prior to annotations and remain as PdfCosDictionary
                    paggod.FindDisk = false;
                }
                else if (key == EmulatorEventArgs.EditComponent(453480))
                {
                    // The branch keyed by EditComponent(453480) resolves everything under
                    // PdfNames.Group.
                    this.TestConnection(pageDictionary[PdfNames.Group], false, true);
                }
                else
                {
                    // convert all object to indirect objects - PdfCosDictionaryContainer, etc
                    PdfCosObject paggodd = pageDictionary[key];

                    // For other keys only one level is resolved; references nested inside the
                    // resolved value remain.
                    if (paggodd.Type == PdfCosObjectType.IndirectReference)
                    {
                        paggodd = this.InsertIcon(paggodd as PdfCosIndirectReference, this.filterList);
                        pageDictionary[key] = paggodd;
                    }
                }
            }

            pageDictionary.FindDisk = false;

            return pageDictionary;
        }

        /// <summary>
        /// Returns the page dictionaries at the given indices, with inherited resources, boxes and
        /// rotation filled in. When generatorHandle is true and filterList is false, handlerSet is
        /// swapped for new entries built from the current ones, so objects cached while preparing
        /// these pages go into the copies; the original array is put back before returning. With
        /// generatorHandle true, each page is also cloned through ControlConverter.SortPane,
        /// resolved by TestConnection and given its own Annots array.
        /// </summary>
        internal PdfCosDictionary[] EditFile(int[] activeUserData, bool generatorHandle, bool filterList)
        {
            PdfXrefEntry[] unmodifiableObjects = this.handlerSet;
            
            // copy array to avoid changes in array due to encryption
            if (generatorHandle && filterList == false)
            {
                PdfXrefEntry[] copy = new PdfXrefEntry[this.handlerSet.Length];
                for (int i = 0; i < copy.Length; i++)
                {
                    if (this.handlerSet[i] != null)
                    {
                        copy[i] = new PdfXrefEntry(this.handlerSet[i]);
                    }
                }

                this.handlerSet = copy;
            }

            PdfCosDictionary[] resultPages = new PdfCosDictionary[activeUserData.Length];

            for (int i = 0; i < activeUserData.Length; i++)
            {
                PdfCosDictionary pagePointer = null;

                // pathID is tried first; other indices fall back to a tree walk with InsertPage,
                // which throws for indices outside rootLog.
                if (activeUserData[i] < this.pathID.Count)
                {
                    pagePointer = this.pathID[activeUserData[i]];
                }

                if (pagePointer == null)
                {
                    pagePointer = this.InsertPage(activeUserData[i]);
                }

                // Resources are merged before cloning, so the clone carries the inherited
                // resources.
                this.SplitAssembly(pagePointer);

                if (generatorHandle)
                {
                    // The page must be a container here. Its OriginalObjectNumber is restored on
                    // the clone, keeping the link to the source object number.
                    long originalObjectNumber = (pagePointer as PdfCosDictionaryContainer).OriginalObjectNumber;

                    pagePointer = ControlConverter.SortPane(pagePointer);

                    (pagePointer as PdfCosDictionaryContainer).OriginalObjectNumber = originalObjectNumber;
                    this.TestConnection(pagePointer, true, true);

                    //annots
                    PdfCosArray annots = pagePointer[PdfNames.Annots] as PdfCosArray;
                    if (annots != null)
                    {
                        // The new array holds the same annotation objects, so adding or removing
                        // entries on the result does not touch the array the clone received.
                        PdfCosArray annotsCopy = new PdfCosArray();

                        for (int j = 0; j < annots.Length; j++) 
                        {
                            annotsCopy.Add(annots[j]);
                        }

                        pagePointer[PdfNames.Annots] = annotsCopy;
                    }
                }

                // Boxes are taken from ancestors only when the page lacks them; PublishAssistant
                // does the same for Rotate.
                this.PrintRegistry(pagePointer, PdfNames.MediaBox);
                this.PrintRegistry(pagePointer, PdfNames.CropBox);

                this.PrintRegistry(pagePointer, PdfNames.TrimBox);
                this.PrintRegistry(pagePointer, PdfNames.BleedBox);
                this.PrintRegistry(pagePointer, PdfNames.ArtBox);

                this.PublishAssistant(pagePointer);

                resultPages[i] = pagePointer;
            }

            // Runs whether or not a copy was made, since unmodifiableObjects holds the array from
            // the start.
            this.handlerSet = unmodifiableObjects;

            return resultPages;
        }

        /// <summary>
        /// Fills a missing page entry with an array from the nearest ancestor that has one. Only
        /// one of the two walks below runs. The first runs when the page's Parent is still an
        /// indirect reference, and it follows cached xref objects only. The second runs when Parent
        /// is already a dictionary; it follows direct parents and resolves an indirect value
        /// through its slot. The array found is stored in the page as the same object.
        /// </summary>
        private void PrintRegistry(PdfCosDictionary activeUserData, PdfCosName generatorHandle)
        {
            if (activeUserData[generatorHandle] == null)
            {
                PdfCosArray mediaBox = null;
                PdfCosIndirectReference parentRef = activeUserData[PdfNames.Parent] as PdfCosIndirectReference;

                while (parentRef != null)
                {
                    // Uses only a parent that is already cached; an empty slot or an uncached
                    // object ends the walk without parsing.
                    PdfXrefEntry parentEntry = this.ChangeMethod[parentRef.ObjectNumber];
                    if (parentEntry == null)
                    {
                        break;
                    }

                    PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                    {
                        break;
                    }

                    mediaBox = parent[generatorHandle] as PdfCosArray;
                    if (mediaBox != null)
                    {
                        break;
                    }

                    parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

                // The set stops the walk when a Parent chain leads back to an ancestor already
                // seen.
                HashSet<PdfCosDictionary> loopDetector = new HashSet<PdfCosDictionary>();
                PdfCosDictionary currentParent = activeUserData[PdfNames.Parent] as PdfCosDictionary;

                while (currentParent != null)
                {
                    if (loopDetector.Contains(currentParent))
                    {
                        break;
                    }

                    bool loopDetectorAdd = loopDetector.Add(currentParent);

                    mediaBox = currentParent[generatorHandle] as PdfCosArray;
                    if (mediaBox == null)
                    {
                        PdfCosIndirectReference parentMediaBoxReference = currentParent[generatorHandle] as PdfCosIndirectReference;
                        if (parentMediaBoxReference != null)
                        {
                            PdfXrefEntry parentMediaBoxEntry = this.ChangeMethod[parentMediaBoxReference.ObjectNumber];
                            if (parentMediaBoxEntry == null)
                            {
                                break;
                            }

                            if (parentMediaBoxEntry.ReferencedObject == null)
                            {
                                // The resolved value is cached in its slot, so other pages
                                // inheriting it reuse the same object.
                                parentMediaBoxEntry.ReferencedObject = this.InsertIcon(parentMediaBoxReference, this.filterList) as PdfCosArray;
                            }

                            mediaBox = parentMediaBoxEntry.ReferencedObject as PdfCosArray;
                        }
                    }

                    if (mediaBox != null)
                    {
                        break;
                    }

                    currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;

                }

                if (mediaBox != null)
                {
                    activeUserData[generatorHandle] = mediaBox;
                }
            }
        }

        /// <summary>
        /// Uses the same two-walk inheritance as PrintRegistry for the Rotate entry, accepting
        /// numbers. Example: a page without Rotate whose parent has 90 and whose grandparent has
        /// 180 gets 90, since the walk stops at the first ancestor with a number.
        /// </summary>
        private void PublishAssistant(PdfCosDictionary activeUserData)
        {
            if (activeUserData[PdfNames.Rotate] == null)
            {
                PdfCosNumber rotation = null;
                PdfCosIndirectReference parentRef = activeUserData[PdfNames.Parent] as PdfCosIndirectReference;
                while (parentRef != null)
                {
                    PdfXrefEntry parentEntry = this.ChangeMethod[parentRef.ObjectNumber];
                    if (parentEntry == null)
                    {
                        break;
                    }

                    PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                    if (parent == null)
                    {
                        break;
                    }

                    rotation = parent[PdfNames.Rotate] as PdfCosNumber;
                    if (rotation != null)
                    {
                        break;
                    }

                    parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
                }

                HashSet<PdfCosDictionary> loopDetector = new HashSet<PdfCosDictionary>();
                PdfCosDictionary currentParent = activeUserData[PdfNames.Parent] as PdfCosDictionary;

                while (currentParent != null)
                {
                    if (loopDetector.Contains(currentParent))
                    {
                        break;
                    }

                    bool loopDetectorAdd = loopDetector.Add(currentParent);

                    rotation = currentParent[PdfNames.Rotate] as PdfCosNumber;
                    if (rotation == null)
                    {
                        PdfCosIndirectReference parentRotationReference = currentParent[PdfNames.Rotate] as PdfCosIndirectReference;
                        if (parentRotationReference != null)
                        {
                            PdfXrefEntry parentRotationEntry = this.ChangeMethod[parentRotationReference.ObjectNumber];
                            if (parentRotationEntry == null)
                            {
                                break;
                            }

                            if (parentRotationEntry.ReferencedObject == null)
                            {
                                parentRotationEntry.ReferencedObject = this.InsertIcon(parentRotationReference, this.filterList) as PdfCosArray;
                            }

                            rotation = parentRotationEntry.ReferencedObject as PdfCosNumber;
                        }
                    }

                    if (rotation != null)
                    {
                        break;
                    }

                    currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;

                }

                if (rotation != null)
                {
                    activeUserData[PdfNames.Rotate] = rotation;
                }
            }
        }

        /// <summary>
        /// Builds a page's effective resources. It finds the nearest ancestor's Resources and
        /// resolves the page's own Resources through its slot. It then resolves the Font, XObject,
        /// ExtGState, Shading, Pattern, Properties and ColorSpace entries of both and merges them
        /// with DatabaseTree.ClearBitmap. The merged result is stored in the page; when the page
        /// has none, the ancestor's resources are stored instead.
        /// </summary>
        private void SplitAssembly(PdfCosDictionary activeUserData)
        {
            PdfCosDictionary parentResources = null;
            PdfCosIndirectReference parentRef = activeUserData[PdfNames.Parent] as PdfCosIndirectReference;
            while (parentRef != null)
            {
                PdfXrefEntry parentEntry = this.ChangeMethod[parentRef.ObjectNumber];
                if (parentEntry == null)
                {
                    break;
                }

                PdfCosDictionary parent = parentEntry.ReferencedObject as PdfCosDictionary;
                if (parent == null)
                {
                    break;
                }

                parentResources = parent[PdfNames.Resources] as PdfCosDictionary;
                if (parentResources != null)
                {
                    break;
                }

                parentRef = parent[PdfNames.Parent] as PdfCosIndirectReference;
            }

            HashSet<PdfCosDictionary> loopDetector = new HashSet<PdfCosDictionary>();
            PdfCosDictionary currentParent = activeUserData[PdfNames.Parent] as PdfCosDictionary;

            while (currentParent != null)
            {
                if (loopDetector.Contains(currentParent))
                {
                    break;
                }

                loopDetector.Add(currentParent);

                parentResources = currentParent[PdfNames.Resources] as PdfCosDictionary;
                if (parentResources == null)
                {
                    PdfCosIndirectReference parentResourcesReference = currentParent[PdfNames.Resources] as PdfCosIndirectReference;
                    if (parentResourcesReference != null)
                    {
                        PdfXrefEntry parentResourcesEntry = this.ChangeMethod[parentResourcesReference.ObjectNumber];
                        if (parentResourcesEntry != null)
                        {
                            if (parentResourcesEntry.ReferencedObject == null)
                            {
                                parentResourcesEntry.ReferencedObject = this.InsertIcon(parentResourcesReference, this.filterList);
                            }

                            parentResources = parentResourcesEntry.ReferencedObject as PdfCosDictionary;
                        }
                    }
                }

                if (parentResources != null)
                {
                    break;
                }

                currentParent = currentParent[PdfNames.Parent] as PdfCosDictionary;
            }

            PdfCosDictionary resources = activeUserData[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                PdfCosIndirectReference resourcesReference = activeUserData[PdfNames.Resources] as PdfCosIndirectReference;
                if (resourcesReference != null)
                {
                    PdfXrefEntry resourcesEntry = this.ChangeMethod[resourcesReference.ObjectNumber];
                    if (resourcesEntry != null)
                    {
                        if (resourcesEntry.ReferencedObject == null)
                        {
                            resourcesEntry.ReferencedObject = this.InsertIcon(resourcesReference, this.filterList);
                        }

                        resources = resourcesEntry.ReferencedObject as PdfCosDictionary;

                        if (resources != null)
                        {
                            resources[PdfNames.Type] = null;
                        }
                    }
                }
            }

            if (resources != null)
            {
                this.AttachMenuItem(PdfNames.Font, resources);
                this.AttachMenuItem(PdfNames.XObject, resources);
                this.AttachMenuItem(PdfNames.ExtGState, resources);
                this.AttachMenuItem(PdfNames.Shading, resources);
                this.AttachMenuItem(PdfNames.Pattern, resources);
                this.AttachMenuItem(PdfNames.Properties, resources);
                this.AttachMenuItem(PdfNames.ColorSpace, resources);
            }

            if (parentResources != null)
            {
                this.AttachMenuItem(PdfNames.Font, parentResources);
                this.AttachMenuItem(PdfNames.XObject, parentResources);
                this.AttachMenuItem(PdfNames.ExtGState, parentResources);
                this.AttachMenuItem(PdfNames.Shading, parentResources);
                this.AttachMenuItem(PdfNames.Pattern, parentResources);
                this.AttachMenuItem(PdfNames.Properties, parentResources);
                this.AttachMenuItem(PdfNames.ColorSpace, parentResources);
            }

            // Merging happens only when the page and ancestor resources are different objects; if
            // they are the same object it is kept as is.
            if (resources != null && parentResources != null)
            {
                if ((object)resources != (object)parentResources)
                {
                    resources = DatabaseTree.ClearBitmap(resources, parentResources);
                }
            }
            else
            {
                // Reached when either side is missing. When only the page has resources, resources
                // becomes null here and the page's own Resources entry is left as it was.
                resources = parentResources;
            }

            if (resources != null)
            {
                // A container result is replaced by a new PdfCosDictionary built from its
                // InsertToolbar value before it is stored.
                if (resources.Type == PdfCosObjectType.Cos)
                {
                    resources = new PdfCosDictionary(resources.InsertToolbar);
                }

                activeUserData[PdfNames.Resources] = resources;
            }
        }
        /// <summary>
        /// Resolves one category entry of a resources dictionary through its xref slot, caches it
        /// there and puts the object in place of the reference. A resolved dictionary gets
        /// CheckDialog set; TestConnection reads that flag as modified and so pushes the dictionary
        /// for another pass. A reference with an empty slot is left as is.
        /// </summary>
        private void AttachMenuItem(PdfCosName name, PdfCosDictionary dictionary)
        {
            PdfCosIndirectReference reference = dictionary[name] as PdfCosIndirectReference;
            if (reference != null)
            {
                PdfXrefEntry entry = this.ChangeMethod[reference.ObjectNumber];
                if (entry != null)
                {
                    if (entry.ReferencedObject == null)
                    {
                        entry.ReferencedObject = this.InsertIcon(reference, this.filterList);
                    }

                    PdfCosDictionary d = entry.ReferencedObject as PdfCosDictionary;
                    // keep indirect reference as is required for merge of resources
                    if (d != null)
                    {
                        d.CheckDialog = true;
                    }

                    dictionary[name] = entry.ReferencedObject;
                }
            }
        }

        /// <summary>
        /// Builds a reduced page holding only MediaBox, CropBox, Rotate, Contents, Resources, Group
        /// and Annots, after the two boxes are taken from ancestors. The copy is resolved by
        /// TestConnection with its second argument true and gets its own Annots array. Throws
        /// ArgumentOutOfRangeException for indices outside 0 to rootLog - 1.
        /// </summary>
        internal PdfCosDictionary ReplaceStream(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= this.rootLog)
            {
                throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(486180));
            }

            PdfCosDictionary pagePointer = this.InsertPage(pageIndex);

            this.PrintRegistry(pagePointer, PdfNames.MediaBox);
            this.PrintRegistry(pagePointer, PdfNames.CropBox);

            // TestConnection rewrites top-level entries of this new dictionary, not of the page,
            // but the values inside are still the page's own objects.
            PdfCosDictionary pageCopy = new PdfCosDictionary();
            pageCopy[PdfNames.MediaBox] = pagePointer[PdfNames.MediaBox];
            pageCopy[PdfNames.CropBox] = pagePointer[PdfNames.CropBox];
            pageCopy[PdfNames.Rotate] = pagePointer[PdfNames.Rotate];
            pageCopy[PdfNames.Contents] = pagePointer[PdfNames.Contents];
            pageCopy[PdfNames.Resources] = pagePointer[PdfNames.Resources];
            pageCopy[PdfNames.Group] = pagePointer[PdfNames.Group];
            pageCopy[PdfNames.Annots] = pagePointer[PdfNames.Annots];

            this.TestConnection(pageCopy, true, true);

            this.PrintRegistry(pageCopy, PdfNames.MediaBox);
            this.PrintRegistry(pageCopy, PdfNames.CropBox);

            PdfCosArray annots = pageCopy[PdfNames.Annots] as PdfCosArray;
            if (annots != null)
            {
                PdfCosArray annotsCopy = new PdfCosArray();
                for (int i = 0; i < annots.Length; i++)
                {
                    annotsCopy.Add(annots[i]);
                }

                pageCopy[PdfNames.Annots] = annotsCopy;
            }

            return pageCopy;
        }

        /// <summary>
        /// Parser over the file, shared with this reader.
        /// </summary>
        internal ProjectEventArgs ReplaceServer
        {
            get
            {
                return this.generatorHandle;
            }
        }
        /// <summary>
        /// Current security handler; null until ExitQueue, DisconnectDomain or OpenXmlFile sets it.
        /// </summary>
        internal PdfSecurityHandler HideStub
        {
            get
            {
                return this.filterList;
            }
        }

        /// <summary>
        /// Header version text from SelectDrive; null when no header was found.
        /// </summary>
        internal string CloneDisk
        {
            get
            {
                return this.optionsToken;
            }
        }

        /// <summary>
        /// startxref offset recorded by ExitQueue.
        /// </summary>
        internal long UncheckFile
        {
            get
            {
                return this.uriMap;
            }
        }

        /// <summary>
        /// True when the first cross-reference section read was a stream.
        /// </summary>
        internal bool CopyCommand
        {
            get
            {
                return this.syncObjectCount;
            }
        }

        /// <summary>
        /// Catalog wrapper; null before ReduceEditor or RegisterConfig runs.
        /// </summary>
        internal PluginContext FindDisk
        {
            get
            {
                return this.lastVariable;
            }
        }

        /// <summary>
        /// Optional content dictionary found by OpenIcon.
        /// </summary>
        internal PdfCosDictionary NavigateDomain
        {
            get
            {
                return this.syncObjectSet;
            }
        }

        /// <summary>
        /// AcroForm dictionary found by FreeStore.
        /// </summary>
        internal PdfCosDictionary ExitAddin
        {
            get
            {
                return this.handlerInstance;
            }
        }

        /// <summary>
        /// Info container found by EditXmlFile.
        /// </summary>
        internal PdfCosDictionaryContainer OrderAssistant
        {
            get
            {
                return this.nextQuery;
            }
        }

        /// <summary>
        /// The live xref table; EditFile may swap it for a copy while it runs.
        /// </summary>
        internal PdfXrefEntry[] ChangeMethod
        {
            get
            {
                return this.handlerSet;
            }
        }

        /// <summary>
        /// The page list built by the tree walks.
        /// </summary>
        internal List<PdfCosDictionaryContainer> OpenAspect
        {
            get
            {
                return this.pathID;
            }
        }

        /// <summary>
        /// Page total used for index checks; setting it changes which indices InsertPage,
        /// JoinBookmark and ReplaceStream accept.
        /// </summary>
        internal int FormatPlugin
        {
            get
            {
                return this.rootLog;
            }
            set
            {
                this.rootLog = value;
            }
        }

        /// <summary>
        /// Number of xref slots, one more than the highest object number the table can hold; the
        /// table must already exist.
        /// </summary>
        internal long DisposeSelection
        {
            get
            {
                return this.handlerSet.Length;
            }
        }

        /// <summary>
        /// Validates the file and prepares reading. The header must be found, the startxref offset
        /// must be positive, every section in the chain must parse, and every 'n' entry must point
        /// inside the file. Then DisconnectDomain picks the handler when generatorHandle is true;
        /// otherwise an ActivatorScope is used. The first trailer's Root must resolve to a
        /// container with an indirect Pages reference, and with generatorHandle true Pages must
        /// resolve to a container too.
        /// </summary>
        internal bool ExitQueue(string activeUserData, bool generatorHandle)
        {
            bool result = false;
            int poseOffset = this.SelectDrive();
            if (poseOffset >= 0)
            {
                this.uriMap = this.InsertToolbar();
                if (this.uriMap > 0)
                {
                    // poseOffset, the header position, is passed on so CloseStore can retry with
                    // offsets shifted by it.
                    if (this.UncheckTreeNode(this.dataInitialized, this.uriMap, poseOffset) == true)
                    {
                        result = true;
                        for (int i = 0; i < this.handlerSet.Length; i++)
                        {
                            if (this.handlerSet[i] != null)
                            {
                                if (this.handlerSet[i].Type == 'n')
                                {
                                    // One offset past the end of the file makes the whole table
                                    // count as unusable.
                                    if (this.handlerSet[i].Offset >= 0 && this.handlerSet[i].Offset < this.activeUserData.Length)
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
                if (generatorHandle)
                {
                    this.DisconnectDomain(activeUserData);
                }
                else
                {
                    this.filterList = new ActivatorScope();
                }

                PdfCosDictionaryContainer root = null;
                PdfCosIndirectReference rootRef = this.lineCollection[0][PdfNames.Root] as PdfCosIndirectReference;
                if (rootRef != null)
                {
                    root = this.InsertIcon(rootRef, this.filterList) as PdfCosDictionaryContainer;
                }

                result = root != null;
                if (result)
                {
                    PdfCosIndirectReference pagesRef = root[PdfNames.Pages] as PdfCosIndirectReference;
                    result = pagesRef != null;
                    if (result)
                    {
                        if (generatorHandle)
                        {
                            result = (this.InsertIcon(pagesRef, this.filterList) is PdfCosDictionaryContainer);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Grows handlerSet to at least length slots, copying the existing entries. It never
        /// shrinks, so sections of different sizes can be merged.
        /// </summary>
        private void CloneOptions(long length)
        {
            if (this.handlerSet == null)
            {
                this.handlerSet = new PdfXrefEntry[length];
            }
            else
            {
                if (length > this.handlerSet.Length)
                {
                    PdfXrefEntry[] entries = new PdfXrefEntry[length];
                    Array.Copy(this.handlerSet, 0, entries, 0, this.handlerSet.Length);
                    this.handlerSet = entries;
                }
            }
        }

        /// <summary>
        /// Reads the first 1024 bytes and returns the index of %PDF- in them, or a negative value
        /// when it is absent. On success the three bytes after the keyword are stored in
        /// optionsToken. Example: two junk bytes before %PDF- give 2.
        /// </summary>
        internal int SelectDrive()
        {
            this.activeUserData.Seek(0, SeekOrigin.Begin);
            this.activeUserData.Read(this.dataInitialized, 0, 1024);
            byte[] keywordBuffer = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int pdfOpeningIndex = ImageToken.EditComponent(this.dataInitialized, 0, keywordBuffer);
            if (pdfOpeningIndex >= 0)
            {
                this.optionsToken = ComponentLayout.LoadConnection.OpenXmlFile(this.dataInitialized, pdfOpeningIndex + 5, 3);
            }

            return pdfOpeningIndex;
        }

        /// <summary>
        /// Returns the number after the last startxref keyword in the final 4096 bytes of the file,
        /// or -1 when the keyword is absent. A file shorter than 4096 bytes is read from its start.
        /// </summary>
        internal long InsertToolbar()
        {
            byte[] buffer = new byte[1024 * 4]; 
            long xrefOffset = -1;

            long offset = this.activeUserData.Length - buffer.Length;
            if (offset < 0)
            {
                offset = 0;
            }

            long oldF = activeUserData.Seek(offset, SeekOrigin.Begin);

            int length = this.activeUserData.Read(buffer, 0, buffer.Length);
            if (length > 0)
            {
                byte[] keywordBuffer = new byte[] { (byte)'s', (byte)'t', (byte)'a', (byte)'r', (byte)'t', (byte)'x', (byte)'r', (byte)'e', (byte)'f' };

                // Searching backward finds the last occurrence in the buffer.
                for (int i = length - keywordBuffer.Length; i >= 0; i--)
                {
                    if (ImageToken.ClearPlugin(buffer, i, keywordBuffer, 0, keywordBuffer.Length))
                    {
                        // Skips the nine keyword bytes and any bytes for which
                        // ImageToken.OpenPackage is true, then collects ASCII digits 48 to 57.
                        // Example: startxref, a line break, then 1204 gives 1204.
                        i = i + 9;
                        while (i < length)
                        {
                            if (!ImageToken.OpenPackage(buffer[i]))
                            {
                                break;
                            }

                            i++;
                        }

                        int startIndex = i;
                        for (; i < length; i++)
                        {
                            if ((buffer[i] >= 48) && (buffer[i] <= 57))
                            {
                                continue;
                            }

                            break;
                        }

                        xrefOffset = (long)FunctionSite.FindContext(buffer, startIndex, i - startIndex);

                        break;
                    }
                }
            }

            return xrefOffset;
        }


        /// <summary>
        /// Reads the section at the given offset with CloseStore, then follows the trailer just
        /// read: first the offset under EditComponent(457843), then the one under
        /// EditComponent(455485). Slots are only filled while empty, so entries from sections read
        /// earlier take precedence over later ones in the chain. Fails when any section fails, or
        /// when the second offset equals the current one or lies beyond the end of the file.
        /// </summary>
        internal bool UncheckTreeNode(byte[] activeUserData, long generatorHandle, int filterList)
        {
            if (this.CloseStore(activeUserData, generatorHandle, filterList))
            {
                PdfCosDictionary latestXRefDictionary = this.lineCollection[this.lineCollection.Count - 1];

                long xrefStm = (long)latestXRefDictionary.InsertIcon(EmulatorEventArgs.EditComponent(457843), -1);
                if (xrefStm > 0)
                {
                    if (this.UncheckTreeNode(activeUserData, xrefStm, filterList) == false)
                    {
                        return false;
                    }
                }

                long prev = (long)latestXRefDictionary.InsertIcon(EmulatorEventArgs.EditComponent(455485), -1);
                if (prev > 0)
                {
                    if (prev == generatorHandle || prev >= this.activeUserData.Length)
                    {
                        return false;
                    }

                    if (this.UncheckTreeNode(activeUserData, prev, filterList) == false)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads one cross-reference section at an offset. After skipping bytes accepted by
        /// ImageToken.OpenPackage, an x starts a classic table parsed by ShowConfig and a digit
        /// starts a stream object parsed by TestAddin. On failure, when the header is not at byte
        /// 0, it retries once with the offset and every entry offset shifted by the header
        /// position. Example: header at 4 and offset 1000 retry at 1004, adding 4 to each entry.
        /// </summary>
        internal bool CloseStore(byte[] activeUserData, long generatorHandle, int filterList)
        {
            bool result = false;

            int firstObjectNumber = 0;

            // retry if cannot create xref table
            for (int retryCount = 0; retryCount < 2; retryCount++)
            {
                // offset to object
                this.activeUserData.Seek(generatorHandle, SeekOrigin.Begin);

                // check xref
                int b = this.activeUserData.ReadByte();
                while (ImageToken.OpenPackage(b))
                {
                    b = this.activeUserData.ReadByte();
                }

                long startPosition = this.activeUserData.Seek(-1, SeekOrigin.Current);

                if (b == 'x')
                {
                    // The kind of the first section is recorded once; later sections leave
                    // syncObjectCount unchanged.
                    if (!this.rootVersion)
                    {
                        this.rootVersion = true;
                        this.syncObjectCount = false;
                    }

                    result = this.ShowConfig(activeUserData, firstObjectNumber);
                }
                else if ((b >= '0') && (b <= '9'))
                {
                    if (!this.rootVersion)
                    {
                        this.rootVersion = true;
                        this.syncObjectCount = true;
                    }

                    result = this.TestAddin(activeUserData, firstObjectNumber);
                }

                // With the header at byte 0 there is no shift to apply, so there is no retry.
                if (result || filterList == 0)
                {
                    break;
                }

                generatorHandle += filterList;

                firstObjectNumber = filterList;
            }

            return result;
        }

        /// <summary>
        /// Parses a classic table at the current position. After the opening token it reads
        /// subsections as a start and a count, followed by count lines of offset, generation and
        /// type. The trailer dictionary is then read and added to lineCollection. generatorHandle
        /// is added to every offset. An unexpected token, a negative start or count, or start plus
        /// count beyond the file length returns false.
        /// </summary>
        private bool ShowConfig(byte[] activeUserData, int generatorHandle)
        {
            int i;

            int position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out TeltanexStream identifier);
            if (identifier != TeltanexStream.handlerSet)
            {
                return false;
            }

            while (true)
            {
                this.generatorHandle.FormatActivity.FormatActivity();
                // A next character outside 0 to 9 ends the subsection list.
                i = this.activeUserData.Peek();
                if (i < 48 || i > 57)
                {
                    break;
                }

                position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
                if (identifier != TeltanexStream.whenSetup)
                {
                    return false;
                }

                int firstObjectNumber = (int)FunctionSite.FindContext(activeUserData, 0, position);
                position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
                if (identifier != TeltanexStream.whenSetup)
                {
                    return false;
                }

                int count = (int)FunctionSite.FindContext(activeUserData, 0, position);
                // Bounding start plus count by the file length limits how far handlerSet can grow
                // from one header.
                if (firstObjectNumber < 0 || count < 0 || (long)firstObjectNumber + count > this.activeUserData.Length)
                {
                    return false;
                }

                this.CloneOptions(firstObjectNumber + count);

                for (int j = firstObjectNumber; j < firstObjectNumber + count; j++)
                {
                    position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
                    if (identifier != TeltanexStream.whenSetup)
                    {
                        return false;
                    }

                    long offset = (long)FunctionSite.FindContext(activeUserData, 0, position);
                    position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
                    if (identifier != TeltanexStream.whenSetup)
                    {
                        return false;
                    }

                    int generation = (int)FunctionSite.FindContext(activeUserData, 0, position);
                    position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);

                    // The first byte of the type token in the shared buffer is read as the entry
                    // type.
                    char type = (char)activeUserData[0];
                    // A subsection that starts at 1 but whose first line is the free-list head for
                    // object 0 (offset 0, generation 65535, f) has its index moved back to 0, so
                    // this line fills slot 0 and the next line is stored as object 1.
                    if (offset == 0 && generation == 65535 && type == 'f' && j == 1)
                    {
                        j = 0;
                    }

                    // A slot already filled by a section read earlier keeps its entry.
                    if (this.handlerSet[j] == null)
                    {
                        this.handlerSet[j] = new PdfXrefEntry(offset + generatorHandle, generation, type);
                    }
                }
            }

            if (this.handlerSet == null || this.handlerSet.Length == 0)
            {
                return false;
            }

            // After the subsections, a token of type rootVersion and then a dictionary token of
            // type dataInitialized must follow.
            position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
            if (identifier != TeltanexStream.rootVersion)
            {
                return false;
            }

            position = this.generatorHandle.FormatActivity.LoadPath(activeUserData, out identifier);
            if (identifier != TeltanexStream.dataInitialized)
            {
                return false;
            }

            PdfCosDictionary lastTrailer = this.generatorHandle.FindContext(activeUserData, 0, 0);
            if (lastTrailer == null)
            {
                return false;
            }

            // The trailer is stored as the PdfCosStream returned by its TestConnection method, the
            // same type TestAddin stores.
            PdfCosStream xRefStream = lastTrailer.TestConnection();

            this.lineCollection.Add(xRefStream);

            return true;
        }

        /// <summary>
        /// Parses the cross-reference stream object at the current position and adds it to
        /// lineCollection. handlerSet grows to the size read with EditComponent(26562) and to at
        /// least the stream's own number plus one. EditDevice then decodes the entries. Returns
        /// false when the object is not a stream.
        /// </summary>
        internal bool TestAddin(byte[] activeUserData, int generatorHandle)
        {
            bool result = false;

            PdfCosStream usedReference = this.generatorHandle.LoadPath(activeUserData, true) as PdfCosStream;
            if (usedReference != null)
            {
                this.lineCollection.Add(usedReference);
            
                int indexesLength = usedReference.FreeDisk(EmulatorEventArgs.EditComponent(26562));

                this.CloneOptions(indexesLength);
                if (usedReference.CloneOptions >= this.handlerSet.Length)
                {
                    this.CloneOptions(usedReference.CloneOptions + 1);
                }

                result = this.EditDevice(usedReference, indexesLength, generatorHandle);
            }

            return result;
        }

        /// <summary>
        /// Decodes the binary entries of a cross-reference stream. The three values of the array
        /// read with EditComponent(13143) are the byte widths of the type, offset and generation
        /// fields. Without the array read with EditComponent(453808), one range of generatorHandle
        /// entries starting at 0 is decoded. Otherwise that array is read as start and count pairs,
        /// one range per pair. Returns false without the widths array.
        /// </summary>
        internal bool EditDevice(PdfCosStream activeUserData, int generatorHandle, int filterList)
        {
            bool result = false;
            PdfCosArray indexArray = activeUserData[EmulatorEventArgs.EditComponent(13143)] as PdfCosArray;
            if (indexArray != null)
            {
                int firstSize = indexArray.OrderAssistant(0);
                int secondSize = indexArray.OrderAssistant(1);
                int thirdSize = indexArray.OrderAssistant(2);

                PdfBlockStream decodedStream = activeUserData.DecodedStream as PdfBlockStream;

                PdfCosArray indexes = activeUserData[EmulatorEventArgs.EditComponent(453808)] as PdfCosArray;
                if (indexes == null)
                {
                    result = this.ConnectMemory(decodedStream, 0, generatorHandle, firstSize, secondSize, thirdSize, filterList);
                }
                else
                {
                    for (int i = 0; i < indexes.Length; i += 2)
                    {
                        int from = indexes.OrderAssistant(i);
                        int to = indexes.OrderAssistant(i + 1);
                        // Ranges are read in order from the same decoded stream, so each pair
                        // continues where the previous one stopped.
                        result = this.ConnectMemory(decodedStream, from, to, firstSize, secondSize, thirdSize, filterList);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads filterList records for object numbers from generatorHandle onward, each made of
        /// three big-endian fields of the given widths. A zero-width type field means type 1. Type
        /// 2 becomes 'o', 1 becomes 'n', 0 becomes 'f' and anything else '\0'. Only 'n' offsets get
        /// containerNumber added. Example: widths 1, 2, 1 and bytes 01 00 0F 00 give an 'n' entry
        /// at offset 15, generation 0.
        /// </summary>
        internal bool ConnectMemory(PdfBlockStream activeUserData, int generatorHandle, int filterList, int firstSkip, int secondSkip, int thirdSkip, int containerNumber)
        {
            int index;
            int first = 0;
            int second = 0;
            int third = 0;

            for (int i = generatorHandle; i < generatorHandle + filterList; i++)
            {
                first = second = third = 0;

                for (index = 0; index < firstSkip; index++)
                {
                    first = (first << 8) + activeUserData.ReadByte();
                }

                for (index = 0; index < secondSkip; index++)
                {
                    second = (second << 8) + activeUserData.ReadByte();
                }

                for (index = 0; index < thirdSkip; index++)
                {
                    third = (third << 8) + activeUserData.ReadByte();
                }

                // The bytes are consumed before the range check, so a record for an out-of-range
                // number is skipped without losing the position of the next one.
                if (i < 0 || i >= this.handlerSet.Length)
                {
                    continue;
                }

                // A slot that is already filled came from a section read earlier, and it is kept.
                if (this.handlerSet[i] == null)
                {
                    int type = (firstSkip == 0) ? 1 : first;
                    char xrefEntryType;
                    switch (type) 
                    {
                        case 2:
                            xrefEntryType = 'o';
                            break;
                        case 1:
                            xrefEntryType = 'n';
                            break;
                        case 0:
                            xrefEntryType = 'f';
                            break;
                        default:
                            xrefEntryType = '\0';
                            break;
                     }
                    // For 'o' entries the offset field holds the number of the containing object
                    // stream and the generation field the object's index there, which is why only
                    // 'n' offsets are shifted.
                    long offset = (secondSkip != 0) ? second : 0;
                    if (xrefEntryType == 'n')
                    {
                        offset = offset + containerNumber;
                    }

                    int generation = (thirdSkip != 0) ? third : 0;

                    this.handlerSet[i] = new PdfXrefEntry(offset, generation, xrefEntryType);
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves an indirect reference through its xref slot, parsing the object on first use
        /// and caching it there so later references return the same object. Numbers of 0 or less,
        /// numbers beyond the table and empty slots give null. A cached stream flagged
        /// UnregisterOptions is parsed again when filterList is true. Streams read without their
        /// data go to ClearAssistant before returning.
        /// </summary>
        internal PdfCosObject InsertIcon(PdfCosIndirectReference activeUserData, PdfSecurityHandler generatorHandle, bool filterList = true, string optionsToken = "")
        {
            PdfCosObject result = null;

            Dictionary<int, PdfCosStream> postponedStreams = new Dictionary<int, PdfCosStream>();

            long objectIndex = activeUserData.ObjectNumber;

            if (objectIndex > 0)
            {
                if (objectIndex < this.handlerSet.Length)
                {
                    PdfXrefEntry entry = this.handlerSet[objectIndex];
                    if (entry != null)
                    {
                        result = entry.ReferencedObject;
                        PdfCosStream entryAsStream = result as PdfCosStream;
                        // With filterList false, any cached object is returned, including a stream
                        // flagged UnregisterOptions.
                        bool containsEncryptedBytes = (entryAsStream != null && entryAsStream.UnregisterOptions) && filterList;

                        if (result == null || containsEncryptedBytes)
                        {
                            switch (entry.Type)
                            {
                                case 'n':
                                    // offset to object
                                    long position = this.activeUserData.Seek(entry.Offset, SeekOrigin.Begin);
                                    // filterList and optionsToken are handed to the parser
                                    // together with the shared buffer.
                                    result = this.generatorHandle.LoadPath(this.dataInitialized, filterList, optionsToken);

                                    PdfCosDictionaryContainer container = result as PdfCosDictionaryContainer;
                                    if (container != null)
                                    {
                                        // The file offset is kept on containers, so ReduceEditor
                                        // can carry it over to the catalog wrapper.
                                        container.FileOffset = entry.Offset;
                                    }

                                    PdfCosStream resultToStream = result as PdfCosStream;
                                    // A stream whose data lies at SearchEditor but was not read is
                                    // queued, and only when filterList is true.
                                    if (resultToStream != null && resultToStream.SearchEditor > 0 && resultToStream.InternalStream == null && filterList)
                                    {
                                        postponedStreams[(int)objectIndex] = resultToStream;
                                    }

                                    break;
                                case 'o':
                                    // get from object stream
                                    PdfCosIndirectReference newRef = new PdfCosIndirectReference((int)entry.Offset, 0);
                                    // Resolves the containing object stream by its number with the
                                    // same handler; FreeDisk then unpacks it, filling this slot
                                    // among others.
                                    PdfCosStream stream = this.InsertIcon(newRef, generatorHandle) as PdfCosStream;
                                    if (stream != null)
                                    {
                                        this.FreeDisk(stream, (int)objectIndex);
                                        result = this.handlerSet[objectIndex].ReferencedObject;
                                        PdfCosDictionary dict = result as PdfCosDictionary;
                                        if (dict != null)
                                        {
                                            // The wrapper records objectIndex as both CloneOptions
                                            // and OriginalObjectNumber and replaces the cached
                                            // dictionary.
                                            PdfCosDictionaryContainer resultDict = new PdfCosDictionaryContainer(dict);
                                            resultDict.CloneOptions = objectIndex;
                                            resultDict.OriginalObjectNumber = objectIndex;
                                            this.handlerSet[objectIndex].ReferencedObject = resultDict;
                                            result = resultDict;
                                        }
                                    }

                                    break;
                                case 'f':
                                    result = PdfCosNull.ShowControl;
                                    break;
                            }

                            // save loaded object in xref table so next time no need to read it from disk,
                            // also static (shared) object is not duplicated
                            entry.ReferencedObject = result;

                        }
                    }
                }
            }

            // Length recovery runs after the slot is filled, so the stream ClearAssistant
            // completes is the same object that is now cached.
            if (postponedStreams.Count > 0)
            {
                this.ClearAssistant(postponedStreams);
            }

            return result;
        }

        /// <summary>
        /// Unpacks an object stream. Its header holds n pairs of object number and offset, where n
        /// and the data start are read with EditComponent(16393) and EditComponent(453049), and
        /// each object is parsed at the data start plus its offset. An object is stored only in an
        /// 'o' slot whose Offset names this stream's CloneOptions. Example: n 2, start 40 and
        /// header 12 0 13 25 place object 12 at 40 and object 13 at 65.
        /// </summary>
        private void FreeDisk(PdfCosStream activeUserData, int generatorHandle)
        {
            int n = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(16393));
            int first = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(453049));
            int[] offsets = new int[n];
            int[] objNumbers = new int[n];
            PdfBlockStream internalStream = activeUserData.DecodedStream as PdfBlockStream;
            ProjectEventArgs tempReader = new ProjectEventArgs(internalStream);

            TeltanexStream type;
            for (int i = 0; i < n; i++)
            {
                int position = tempReader.FormatActivity.LoadPath(this.dataInitialized, out type);
                // A pair whose token is not a number leaves 0 in the arrays, and number 0 is
                // skipped below.
                if (type == TeltanexStream.whenSetup)
                {
                    objNumbers[i] = (int)FunctionSite.FindContext(this.dataInitialized, 0, position);
                }

                position = tempReader.FormatActivity.LoadPath(this.dataInitialized, out type);
                if (type == TeltanexStream.whenSetup)
                {
                    offsets[i] = (int)FunctionSite.FindContext(this.dataInitialized, 0, position);
                }
            }

            for (int i = 0; i < n; i++)
            {
                // Only numbers from 1 up to the table's last slot are parsed; others are skipped.
                if (objNumbers[i] >= 1 && objNumbers[i] < this.handlerSet.Length)
                {
                    internalStream.Seek(first + offsets[i], SeekOrigin.Begin);
                    PdfCosObject obj = tempReader.UpdateTreeNode(this.dataInitialized, objNumbers[i]);
                    if (this.handlerSet[objNumbers[i]] != null)
                    {
                        if (this.handlerSet[objNumbers[i]].Type == 'o')
                        {
                            if (this.handlerSet[objNumbers[i]].Offset == activeUserData.CloneOptions)
                            {
                                this.handlerSet[objNumbers[i]].ReferencedObject = obj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces indirect references with objects throughout every cached dictionary and array,
        /// then in page list entries whose OriginalObjectNumber is 0. Because InsertIcon caches,
        /// each object is parsed once and shared by every place that refers to it.
        /// </summary>
        internal void ReplaceDevice()
        {
            int i;
            PdfCosObjectType type;

            for (i = 0; i < this.handlerSet.Length; i++)
            {
                if (this.handlerSet[i] != null)
                {
                    if (this.handlerSet[i].ReferencedObject != null)
                    {
                        type = this.handlerSet[i].ReferencedObject.Type;
                        if (type == PdfCosObjectType.Cos || type == PdfCosObjectType.Dictionary)
                        {
                            this.ReplaceSolution(this.handlerSet[i].ReferencedObject as PdfCosDictionary);
                        }
                        else if (type == PdfCosObjectType.Array)
                        {
                            this.CloseOptions(this.handlerSet[i].ReferencedObject as PdfCosArray);
                        }
                    }
                }
            }

            for (i = 0; i < this.pathID.Count; i++)
            {
                if (this.pathID[i].OriginalObjectNumber == 0)
                {
                    this.ReplaceSolution(this.pathID[i]);
                }
            }
        }

        /// <summary>
        /// Recursively resolves every indirect value in a dictionary, putting the null object in
        /// place of unresolvable ones. Nested direct dictionaries and arrays are walked, but the
        /// objects just resolved are not descended into.
        /// </summary>
        internal void ReplaceSolution(PdfCosDictionary activeUserData)
        {
            foreach (string key in activeUserData.Keys)
            {
                switch (activeUserData[key].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = this.InsertIcon(activeUserData[key] as PdfCosIndirectReference, this.filterList);
                        if (obj == null)
                        {
                            obj = PdfCosNull.ShowControl; // broken indirect reference to unfound object
                        }

                        activeUserData[key] = obj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.ReplaceSolution(activeUserData[key] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.CloseOptions(activeUserData[key] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Array counterpart of ReplaceSolution, following the same rules.
        /// </summary>
        private void CloseOptions(PdfCosArray activeUserData)
        {
            for (int i = 0; i < activeUserData.Length; i++)
            {
                switch (activeUserData[i].Type)
                {
                    case PdfCosObjectType.IndirectReference:
                        PdfCosObject obj = this.InsertIcon(activeUserData[i] as PdfCosIndirectReference, this.filterList);
                        if (obj == null)
                        {
                            obj = PdfCosNull.ShowControl; // broken indirect reference to unfound object
                        }

                        activeUserData[i] = obj;
                        break;
                    case PdfCosObjectType.Dictionary:
                        this.ReplaceSolution(activeUserData[i] as PdfCosDictionary);
                        break;
                    case PdfCosObjectType.Array:
                        this.CloseOptions(activeUserData[i] as PdfCosArray);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the position of an original object number in nextFont, or -1 when ConnectAddin
        /// or LoadConnection did not record it as a leaf.
        /// </summary>
        internal int ExitPage(long activeUserData)
        {
            return this.nextFont.IndexOf(activeUserData);
        }

        /// <summary>
        /// Finds the page at a zero-based index by walking the tree from the catalog's page root
        /// with a running counter.
        /// </summary>
        internal PdfCosDictionary InsertPage(int activeUserData)
        {
            if (activeUserData < 0 || activeUserData >= this.rootLog)
            {
                throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(486180));
            }

            PdfCosDictionary pages = lastVariable[PdfNames.Pages] as PdfCosDictionary;

            int index = 0;
            return this.InsertPage(pages, activeUserData, ref index);
        }

        /// <summary>
        /// A leaf, meaning a node whose value read with EditComponent(24321) equals
        /// EditComponent(455070) or one without Kids, is returned when the counter equals the
        /// target. Otherwise the value read with EditComponent(14248), 1 when absent, decides
        /// whether the target lies inside the node. Example: kids A (2) and B (3) with target 3: A
        /// moves the counter to 2, B covers 3, B's first leaf moves it to 3, and its second leaf is
        /// returned.
        /// </summary>
        private PdfCosDictionary InsertPage(PdfCosDictionary activeUserData, int generatorHandle, ref int filterList)
        {
            if (activeUserData.ReplaceSolution(EmulatorEventArgs.EditComponent(24321), "") == EmulatorEventArgs.EditComponent(455070) || activeUserData[PdfNames.Kids] == null)
            {
                if (generatorHandle == filterList)
                {
                    return activeUserData;
                }
            }

            int count = activeUserData.FreeDisk(EmulatorEventArgs.EditComponent(14248), 1);
            if (generatorHandle >= filterList && generatorHandle < filterList + count)
            {
                PdfCosArray kids = activeUserData[PdfNames.Kids] as PdfCosArray;


                if (kids == null)
                {
                    PdfCosIndirectReference kidsRef = activeUserData[PdfNames.Kids] as PdfCosIndirectReference;
                    if (kidsRef != null)
                    {
                        kids = this.InsertIcon(kidsRef, this.filterList) as PdfCosArray;
                    }
                }

                if (kids == null)
                {
                    return null;
                }

                PdfCosDictionary found = null;
                for (int i = 0; i < kids.Length; i++)
                {
                    found = kids[i] as PdfCosDictionary;
                    if (found == null)
                    {
                        PdfCosIndirectReference foundRef = kids[i] as PdfCosIndirectReference;
                        if (foundRef != null)
                        {
                            found = this.InsertIcon(foundRef, this.filterList) as PdfCosDictionary;
                        }
                    }

                    found = this.InsertPage(found, generatorHandle, ref filterList);

                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            else
            {
                // A subtree that cannot contain the target adds its whole count to the counter
                // without being opened.
                filterList = filterList + count;
            }

            return null;
        }

        // convert dictionaries and arrays to PdfCosDictionaryContainer
        internal void TestConnection(PdfCosObject activeUserData, bool forceFix, bool bookmark)
        {
            // Iterative walk with an explicit stack. Each dictionary or array popped has its
            // indirect values resolved and replaced, and nested dictionaries and arrays are pushed
            // to be handled the same way. bookmark becomes InsertIcon's third argument. With the
            // second argument true, every container popped gets CloneOptions 0 and FindDisk true.
            Stack<PdfCosObject> retestNeeded = new Stack<PdfCosObject>();
            retestNeeded.Push(activeUserData);
            bool modified = false;

            while (retestNeeded.Count > 0)
            {
                PdfCosObject current = retestNeeded.Pop();
                switch (current.Type)
                {
                    case PdfCosObjectType.Cos:
                    case PdfCosObjectType.Dictionary:

                        if (current.Type == PdfCosObjectType.Cos && forceFix)
                        {
                            (current as PdfCosDictionaryContainer).CloneOptions = 0;
                            (current as PdfCosDictionaryContainer).FindDisk = true;
                        }

                        PdfCosDictionary cosDictionary = current as PdfCosDictionary;
                        string[] dictKeys = cosDictionary.Keys;
                        for (int i = 0; i < dictKeys.Length; i++)
                        {
                            current = cosDictionary[dictKeys[i]];

                            PdfCosObjectType type = current.Type;
                            // CheckDialog, set for example by AttachMenuItem, causes a value to be
                            // pushed even when its type alone would not.
                            modified = current.CheckDialog;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                //InsertIcon may return Cos i.e. parsed but not converted to PdfCosDictionaryContainer
                                //we need to retest in such situation
                                current = this.InsertIcon(current as PdfCosIndirectReference, this.filterList, bookmark);
                                if (current != null)
                                {
                                    PdfCosObject original = cosDictionary[dictKeys[i]];
                                    type = current.Type;
                                    cosDictionary[dictKeys[i]] = current;

                                    // Containers whose value read with EditComponent(24321) equals
                                    // EditComponent(455070) or EditComponent(455123) keep the
                                    // original reference in the dictionary and are pushed only
                                    // when flagged by CheckDialog.
                                    if (current.Type == PdfCosObjectType.Cos)
                                    {
                                        current = current as PdfCosDictionaryContainer;
                                        type = PdfCosObjectType.Dictionary;
                                        string pdfTypeAttribute = ((PdfCosDictionary)current).ReplaceSolution(EmulatorEventArgs.EditComponent(24321), "");
                                        // revert to indirect reference for linearization and for efficient deletion
                                        if (pdfTypeAttribute == EmulatorEventArgs.EditComponent(455070) || pdfTypeAttribute == EmulatorEventArgs.EditComponent(455123))
                                        {
                                            type = PdfCosObjectType.IndirectReference;
                                            cosDictionary[dictKeys[i]] = original;
                                        }
                                    }

                                    modified = current.CheckDialog;
                                }
                            }

                            if ((type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary) || modified)
                            {
                                retestNeeded.Push(current);
                            }
                        }

                        cosDictionary.FindDisk = false;
                        break;
                    case PdfCosObjectType.Array:

                        PdfCosArray array = current as PdfCosArray;
                        for (int i = 0; i < array.Length; i++)
                        {
                            current = array[i];

                            PdfCosObjectType type = current.Type;
                            if (type == PdfCosObjectType.IndirectReference)
                            {
                                //InsertIcon may return Cos i.e. parsed but not converted to PdfCosDictionaryContainer
                                //we need to retest in such situation
                                current = this.InsertIcon(current as PdfCosIndirectReference, this.filterList, bookmark);
                                if (current != null)
                                {
                                    // In arrays, only containers with the value
                                    // EditComponent(455070) keep their reference; other containers
                                    // take its place and are walked.
                                    if (current.Type == PdfCosObjectType.Cos)
                                    {
                                        // revert to indirect reference for linearization and for efficient deletion
                                        if (((PdfCosDictionary)current).ReplaceSolution(EmulatorEventArgs.EditComponent(24321), "") != EmulatorEventArgs.EditComponent(455070))
                                        {
                                            type = PdfCosObjectType.Dictionary;
                                            array[i] = current;
                                        }
                                    }
                                    else
                                    {
                                        type = current.Type;
                                        array[i] = current;
                                    }
                                }
                            }

                            // An array is not pushed again from inside itself, which stops a walk
                            // over an array that lists itself.
                            if (type == PdfCosObjectType.Array || type == PdfCosObjectType.Dictionary)
                            {
                                // do not wrap the same object inside array retest it afterwards
                                if ((object)current != (object)array)
                                {
                                    retestNeeded.Push(current);
                                }
                            }
                        }

                        array.FindDisk = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the xref table by scanning the file token by token from an offset. Each token
        /// of type syncObjectCount records the object number, generation and offset of the first
        /// number before it. Dictionaries read after such tokens, or after a trailer token, supply
        /// Root, Encrypt, Info, Prev and ID, which are copied into new trailers inserted at the
        /// front of lineCollection. After the scan the entries are stored, streams decoded and slot
        /// 0 set free.
        /// </summary>
        internal bool ProcessVector(long activeUserData)
        {
            this.activeUserData.Position = activeUserData;
            long xrefStreamPosition = this.activeUserData.Position;
            this.activeUserData.Read(this.dataInitialized, 0, 1024);
            this.activeUserData.Position = xrefStreamPosition;
            byte[] keywordBuffer = new byte[] { (byte)'%', (byte)'P', (byte)'D', (byte)'F', (byte)'-' };
            int pdfOpeningIndex = ImageToken.EditComponent(this.dataInitialized, 0, keywordBuffer);
            if (pdfOpeningIndex >= 0)
            {
                // Starts 8 bytes after the % of %PDF-, past the version digits, so the header is
                // not scanned as tokens.
                this.activeUserData.Position = xrefStreamPosition + pdfOpeningIndex + 8;//PDF-X.Y
            }

            PdfCosObject encrypt = null;
            PdfCosObject id = null;
            PdfCosObject root = null;
            PdfCosObject info = null;
            PdfCosObject prev = null;
            long offset = 0;
            long objectNumber = 0;
            long size = 0;
            long number = 0;
            long objectOffset = 0;
            long numberOffset = 0;

            List<long[]> loadped = new List<long[]>();

            TeltanexStream type;
            int position;
            do
            {
                // offset is taken before each token, so a number token can be tied to the position
                // where it began.
                offset = this.activeUserData.Position;
                position = this.generatorHandle.FormatActivity.LoadPath(this.dataInitialized, out type);
                if (type == TeltanexStream.whenSetup)
                {
                    // The two most recent numbers slide along with their offsets. Example: for 12
                    // 0 at offset 500, the second number leaves objectNumber 12, objectOffset 500
                    // and number 0.
                    objectOffset = numberOffset;
                    objectNumber = number;
                    numberOffset = offset;
                    number = (int)FunctionSite.FindContext(this.dataInitialized, 0, position);
                }

                if (type == TeltanexStream.syncObjectCount)
                {
                    // Records number, generation and offset. When stored below, later records for
                    // the same number overwrite earlier ones, so the last copy in the file wins.
                    long[] xref = new[] { objectNumber, number, objectOffset };
                    loadped.Add(xref);
                    if (objectNumber > size)
                    {
                        size = objectNumber;
                    }

                    // FormatView reads the object body and may update encrypt and id from a
                    // dictionary of the type read with EditComponent(457832).
                    PdfCosDictionary trailerDictionary = this.FormatView(ref encrypt, ref id);
                    if (trailerDictionary != null)
                    {
                        // Only dictionaries of that type contribute trailer keys; a value seen
                        // earlier is kept when a later dictionary lacks the key.
                        if (trailerDictionary.GetKeyValueAsString(PdfNames.Type, "") == EmulatorEventArgs.EditComponent(457832))
                        {
                            if (trailerDictionary[PdfNames.Encrypt] != null)
                            {
                                encrypt = trailerDictionary[PdfNames.Encrypt];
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

                            // The new trailer is a stream built from the dictionary's
                            // InsertToolbar value, with Size set to the highest number seen so far
                            // plus one and the scanned data carried over so its entries can be
                            // decoded below.
                            PdfCosStream resultTrailer = new PdfCosStream(trailerDictionary.InsertToolbar);

                            long maxSize = size;
                            resultTrailer[PdfNames.Size] = new PdfCosNumber(maxSize + 1);
                            PdfCosStream streamTrailer = trailerDictionary as PdfCosStream;
                            if (streamTrailer != null)
                            {
                                resultTrailer.InternalStream = streamTrailer.InternalStream;
                            }

                            resultTrailer[PdfNames.Root] = root;
                            resultTrailer[PdfNames.Encrypt] = encrypt;
                            resultTrailer[PdfNames.Info] = info;
                            resultTrailer[PdfNames.Prev] = prev;
                            resultTrailer[PdfNames.ID] = id;

                            this.lineCollection.Insert(0, resultTrailer);
                        }
                    }
                }

                if (type == TeltanexStream.dataInitialized)
                {
                    // A trailer dictionary found by the scan is merged the same way into a plain
                    // dictionary.
                    PdfCosDictionary trailerDictionary = this.generatorHandle.FindContext(this.dataInitialized, 0, 0);
                    if (trailerDictionary[PdfNames.Encrypt] != null)
                    {
                        encrypt = trailerDictionary[PdfNames.Encrypt];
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

                    PdfCosDictionary resultTrailer = new PdfCosDictionary();
                    long maxSize = size;
                    resultTrailer[PdfNames.Size] = new PdfCosNumber(maxSize + 1);
                    resultTrailer[PdfNames.Root] = root;
                    resultTrailer[PdfNames.Encrypt] = encrypt;
                    resultTrailer[PdfNames.Info] = info;
                    resultTrailer[PdfNames.Prev] = prev;
                    resultTrailer[PdfNames.ID] = id;
                    this.lineCollection.Insert(0, resultTrailer);
                }

                if (type == TeltanexStream.rootLog)
                {
                    // One extra byte is consumed after this token before scanning continues.
                    this.activeUserData.ReadByte();
                }
            } while (type != TeltanexStream.nextFont);

            // The table is sized to the highest object number seen plus one.
            this.CloneOptions(size + 1);

            for (int i = 0; i < loadped.Count; i++)
            {
                long[] xref = loadped[i];
                objectNumber = xref[0];
                number = xref[1];
                objectOffset = xref[2];
                // Entries are written in file order, so a later object with the same number
                // replaces an earlier one.
                this.handlerSet[objectNumber] = new PdfXrefEntry(objectOffset, (int)number, 'n');
            }

            for (int i = 0; i < this.lineCollection.Count; i++)
            {
                PdfCosStream dict = this.lineCollection[i] as PdfCosStream;
                if (dict != null)
                {
                    int indexesLength = dict.FreeDisk(EmulatorEventArgs.EditComponent(26562));

                    // Decoding happens after the scanned entries are stored, and EditDevice only
                    // fills empty slots, so scanned positions take precedence over stream entries.
                    this.EditDevice(dict, indexesLength, 0);
                }
            }

            // Slot 0 is always set free here, replacing anything the scan or the streams put
            // there.
            this.handlerSet[0] = new PdfXrefEntry(0, 65536, 'f');// 0 object is free

            return true;
        }

        /// <summary>
        /// Reads what follows an object header. A dictionary is parsed; if its type is the one read
        /// with EditComponent(457832), its encrypt and ID values are passed out. A data length is
        /// read with EditComponent(454103) and set to 1 when it is 0 but Length is indirect or the
        /// filter value equals EditComponent(12840). If a number follows, the dictionary is
        /// returned; otherwise tokens are skipped to a stream or end token and the data is read or
        /// stepped over.
        /// </summary>
        private PdfCosDictionary FormatView(ref PdfCosObject activeUserData, ref PdfCosObject generatorHandle)
        {
            TeltanexStream type;
            long length = 0;
            long streamOffset = 0;

            PdfCosDictionary trailerDictionary = null;
            string pdfTypeAttribute = null;
            int position = this.generatorHandle.FormatActivity.LoadPath(this.dataInitialized, out type);
            if (type == TeltanexStream.dataInitialized)
            {
                trailerDictionary = this.generatorHandle.FindContext(this.dataInitialized, 0, 0);
                if (trailerDictionary == null)
                {
                    throw new PdfInvalidDataException(EmulatorEventArgs.EditComponent(486201));
                }

                pdfTypeAttribute = trailerDictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(24321), "");
                if (pdfTypeAttribute == EmulatorEventArgs.EditComponent(457832))//xref
                {
                    if (trailerDictionary[PdfNames.Encrypt] != null)
                    {
                        activeUserData = trailerDictionary[PdfNames.Encrypt];
                    }

                    if (trailerDictionary[PdfNames.ID] != null)
                    {
                        generatorHandle = trailerDictionary[PdfNames.ID];
                    }
                }

                string streamType = trailerDictionary.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
                length = trailerDictionary.FreeDisk(EmulatorEventArgs.EditComponent(454103), 0);
                if (length == 0)
                {
                    if ((trailerDictionary[PdfNames.Length] is PdfCosIndirectReference) || streamType == EmulatorEventArgs.EditComponent(12840))
                    {
                        length++;
                    }
                }
            }

            long streamPoint = this.generatorHandle.OpenPackage.Position;
            this.generatorHandle.FormatActivity.LoadPath(this.dataInitialized, out type);
            if (type == TeltanexStream.whenSetup && trailerDictionary != null)
            {
                // Rewinds, so the number, which starts the next object, is scanned again by
                // ProcessVector.
                this.generatorHandle.OpenPackage.Position = streamPoint;

                return trailerDictionary;
            }

            while (type != TeltanexStream.syncObjectSet && type != TeltanexStream.lineCollection && type != TeltanexStream.rootLog && type != TeltanexStream.nextFont)
            {
                position = this.generatorHandle.FormatActivity.LoadPath(this.dataInitialized, out type);
            }

            if (type == TeltanexStream.syncObjectSet)
            {
                // Consumes the line end after the keyword: a CR followed by LF takes both bytes,
                // and any other byte is consumed alone.
                int nextByte = this.activeUserData.ReadByte();
                if (nextByte == 13)
                {
                    nextByte = this.activeUserData.Peek();
                    if (nextByte == 10)
                    {
                        this.activeUserData.ReadByte();
                    }
                }

                streamOffset = this.activeUserData.Position;

                // For the xref-typed objects the data is read into memory so ProcessVector can
                // decode entries from it; other streams are stepped over.
                if (length > 0)
                {
                    if (pdfTypeAttribute == EmulatorEventArgs.EditComponent(457832))
                    {
                        PdfCosStream tmpStream = new PdfCosStream(trailerDictionary.InsertToolbar);
                        byte[] buffer = new byte[length];
                        int bufferLength = this.activeUserData.Read(buffer, 0, buffer.Length);

                        PdfBlockStream internalStream = new PdfBlockStream();
                        internalStream.Write(buffer, 0, buffer.Length);

                        tmpStream.InternalStream = internalStream;
                        trailerDictionary = tmpStream;
                    }
                    else
                    {
                        this.activeUserData.Position = streamOffset + length;
                        position = this.generatorHandle.FormatActivity.LoadPath(this.dataInitialized, out type);
                        // If the declared length does not land on the expected token, the data is
                        // scanned byte by byte from its start.
                        if (type != TeltanexStream.handlerInstance)
                        {
                            this.activeUserData.Position = streamOffset;
                            byte[] endstreamKeyword = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'s', (byte)'t', (byte)'r', (byte)'e', (byte)'a', (byte)'m' };
                            byte[] endobjKeyword = new byte[] { (byte)'e', (byte)'n', (byte)'d', (byte)'o', (byte)'b', (byte)'j' };
                            int keywordLength = endobjKeyword.Length;

                            this.activeUserData.Read(this.dataInitialized, 0, keywordLength);
                            // The window is as long as endobj, so it compares the first six
                            // letters of endstream or all of endobj; the end of the file also
                            // stops the scan.
                            while (!ImageToken.ClearPlugin(this.dataInitialized, 0, endstreamKeyword, 0, keywordLength) && !ImageToken.ClearPlugin(this.dataInitialized, 0, endobjKeyword, 0, keywordLength))
                            {
                                nextByte = this.activeUserData.ReadByte();
                                if (nextByte == -1)
                                {
                                    break;
                                }

                                for (int i = 0; i < keywordLength - 1; i++)
                                {
                                    this.dataInitialized[i] = this.dataInitialized[i + 1];
                                }

                                this.dataInitialized[keywordLength - 1] = (byte)nextByte;
                            }

                            length = this.activeUserData.Position - streamOffset - keywordLength;
                        }
                    }
                }
            }

            return trailerDictionary;
        }

        /// <summary>
        /// Builds the catalog wrapper directly from the cached object in the first trailer's Root
        /// slot, without parsing. That slot must already hold a parsed dictionary.
        /// </summary>
        internal void RegisterConfig()
        {
            PdfCosIndirectReference rootIndirect = this.lineCollection[0][PdfNames.Root] as PdfCosIndirectReference;
            if (rootIndirect != null)
            {
                PdfXrefEntry entry = this.ChangeMethod[rootIndirect.ObjectNumber];
                this.lastVariable = new PluginContext(entry.ReferencedObject as PdfCosDictionary);
            }
        }
    }
}
