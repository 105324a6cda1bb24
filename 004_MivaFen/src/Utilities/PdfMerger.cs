/*
 * Merges several PDF inputs into one output document. The first appended file becomes the output,
 * and its page tree root is wrapped in a new Pages node. Each later file's whole page tree is hung
 * under that node, and its outlines, optional content properties and AcroForm fields are merged
 * into the first file's catalog. Entries under Dests, JavaScript and EmbeddedFiles from every
 * input, the first included, are collected in three AssemblyResolver accumulators and written as
 * one Names dictionary only at Save. AppendFile must run at least once before Save or
 * DocumentInformation is used, because both work on the document field that the first append sets.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
using System;
using System.IO;

namespace MivaFen.Utilities
{
    public class PdfMerger
    {
        /// <summary>
        /// Null until the first AppendFile, which stores that input here as the output. Every later
        /// input is grafted into this object, and Save writes it.
        /// </summary>
        private PdfFile document;
        /// <summary>
        /// Each accumulator collects the entries from every appended file under one Names key. It
        /// stays empty if no input has that key, and BuildNamesDictionary then leaves that key out.
        /// </summary>
        private AssemblyResolver destinationsTree;
        private AssemblyResolver javaScriptTree;
        private AssemblyResolver embeddedFilesTree;

        /// <summary>
        /// Held only in this field. The setter also pushes its OpenNode value into document, so
        /// document must already exist when this is set.
        /// </summary>
        private PdfDocumentInformation documentInformation;

        public PdfMerger()
        {
            // Each tree starts from a container whose Names key holds an empty array, so later
            // AddNameTree calls always have something to merge into.
            destinationsTree = new AssemblyResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
            javaScriptTree = new AssemblyResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
            embeddedFilesTree = new AssemblyResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
        }


        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return documentInformation;
            }
            // Setting null clears SplitTeltanex and also removes the Metadata entry. A non-null
            // value leaves Metadata untouched.
            set
            {
                documentInformation = value;

                if (documentInformation != null)
                    document.SplitTeltanex = documentInformation.OpenNode;
                else
                {
                    document.SplitTeltanex = null;

                    document.AttachAspect[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// File.Create truncates any existing file at that path. The stream is flushed and then
        /// disposed after the stream overload has written the whole document.
        /// </summary>
        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            using (FileStream fileStream = File.Create(fileName))
            {
                Save(fileStream, securityHandler, enableObjectCompression);

                fileStream.Flush();
            }
        }

        /// <summary>
        /// Opens the file read-only and closes it as soon as the stream overload returns.
        /// </summary>
        public void AppendFile(string fileName, string password = null)
        {
            using (FileStream fileStream = File.OpenRead(fileName))
            {
                AppendFile(fileStream, password);
            }
        }

        /// <summary>
        /// Builds a fresh merger and appends the inputs in array order, so the output's pages
        /// follow that order. For example, inputs a.pdf (2 pages) and b.pdf (3 pages) give 5 pages,
        /// a's first. A null or empty array throws before any file is opened.
        /// </summary>
        public static void MergeFiles(string outputFile, params string[] inputFiles)
        {
            if (inputFiles == null || inputFiles.Length == 0)
                throw new ArgumentException(FunctionResolver.OpenNode(14797));

            PdfMerger pdfMerger = new PdfMerger();

            for (int i = 0; i < inputFiles.Length; i++)
            {
                pdfMerger.AppendFile(inputFiles[i]);
            }

            pdfMerger.Save(outputFile);
        }

        /// <summary>
        /// Same as the path overload, but neither the input streams nor the output stream are
        /// disposed here.
        /// </summary>
        public static void MergeFiles(Stream output, params Stream[] input)
        {
            if (input == null || input.Length == 0)
                throw new ArgumentException(FunctionResolver.OpenNode(14797));

            PdfMerger pdfMerger = new PdfMerger();

            for (int i = 0; i < input.Length; i++)
            {
                pdfMerger.AppendFile(input[i]);
            }

            pdfMerger.Save(output);
        }

        /// <summary>
        /// Draws 16 random bytes from the generator returned by document.FreeConfig. These bytes
        /// are passed twice to DisconnectNetwork and, when a handler is given, also stored in its
        /// TestContext, so the handler and the written file use the same value.
        /// </summary>
        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            Random rnd = document.FreeConfig();
            byte[] id = new byte[16];
            rnd.NextBytes(id);

            PdfCosDictionary names = BuildNamesDictionary();

            // The catalog's Names entry is replaced only when at least one accumulator produced a
            // key. Otherwise the first file's own Names entry is written unchanged.
            if (names.RebuildDatabase.Count > 0)
                document.AttachAspect[PdfNames.Names] = names;

            // TestContext must be set before SearchConnection is called, so that the handler works
            // from the id generated above.
            if (securityHandler != null)
            {
                securityHandler.TestContext = id;
                securityHandler.SearchConnection();
            }

            document.DisconnectNetwork( output, id, id, securityHandler, enableObjectCompression, rnd.Next());
        }

        /// <summary>
        /// The password is handed to the PdfFileEx constructor and defaults to null.
        /// </summary>
        public void AppendFile(Stream input, string password = null)
        {
            PdfFileEx pdfFile = new PdfFileEx(input, password);
            AppendFile(pdfFile);
        }

        /// <summary>
        /// The first call sets up the output document; every later call merges into it. The steps
        /// run in this order: pages, outlines, optional content, name trees, then forms.
        /// </summary>
        public void AppendFile(PdfFileEx pdfFile)
        {
            if (document == null)
            {
                document = pdfFile;

                // PublishPartition returns 0 when Count is missing. For example, a root with Count
                // 5 gives the new wrapper Count 5.
                PdfCosDictionary rootPages = document.AttachAspect[PdfNames.Pages] as PdfCosDictionary;
                PdfCosDictionaryContainer newRootPages = new PdfCosDictionaryContainer();

                newRootPages[PdfNames.Type] = PdfNames.Pages;
                newRootPages[PdfNames.Count] = new PdfCosNumber(rootPages.PublishPartition(PdfNames.Count, 0));

                PdfCosArray kids = new PdfCosArray();
                kids.Add(rootPages);
                newRootPages[PdfNames.Kids] = kids;

                // Runs RebuildToolbar on every leaf of the first file's tree. AppendPages does the
                // same for each later file, so each page from each input is processed once.
                PdfMerger.EnableMenu(rootPages, null, null);

                // The old root is linked back to its new parent so that the tree can be walked in
                // both directions.
                rootPages[PdfNames.Parent] = newRootPages;

                document.AttachAspect[PdfNames.Pages] = newRootPages;

                // The first file's own Names subtrees are also collected, because Save replaces
                // the whole Names entry whenever any accumulator is non-empty.
                PdfCosDictionary names = document.AttachAspect[PdfNames.Names] as PdfCosDictionary;

           
                AddNameTree(destinationsTree, names, PdfNames.Dests);
                AddNameTree(javaScriptTree, names, PdfNames.JavaScript);
                AddNameTree(embeddedFilesTree, names, PdfNames.EmbeddedFiles);
            }
            else
            {
                AppendPages(document, pdfFile);
                MergeOutlines(document, pdfFile);
                MergeOptionalContent(document, pdfFile);

                PdfCosDictionary names = pdfFile.AttachAspect[PdfNames.Names] as PdfCosDictionary;

                AddNameTree(destinationsTree, names, PdfNames.Dests);
                AddNameTree(javaScriptTree, names, PdfNames.JavaScript);
                AddNameTree(embeddedFilesTree, names, PdfNames.EmbeddedFiles);

                MergeForms(document, pdfFile);
            }
        }

        /// <summary>
        /// Adds the source's whole page tree as one more kid of the target root, which is the
        /// wrapper built by the first AppendFile and so always has a Kids array. For example, if
        /// the target Count is 5 and the source Count is 3, Count becomes 8, and 8 is also written
        /// to target.SortCommand.AttachTemplate.
        /// </summary>
        private void AppendPages(PdfFile target, PdfFile source)
        {
            PdfCosDictionary firstRootPages = target.AttachAspect[PdfNames.Pages] as PdfCosDictionary;
            PdfCosDictionary secondRootPages = source.AttachAspect[PdfNames.Pages] as PdfCosDictionary;

            // The source tree is processed before it is linked in, so the target's existing pages
            // are not processed a second time.
            PdfMerger.EnableMenu(secondRootPages, null, null);

            int totalPageCount = firstRootPages.PublishPartition(PdfNames.Count, 0);
            int pageCountToAdd = secondRootPages.PublishPartition(PdfNames.Count, 0);

            totalPageCount += pageCountToAdd;
            firstRootPages[PdfNames.Count] = new PdfCosNumber(totalPageCount);
            target.SortCommand.AttachTemplate = totalPageCount;

            PdfCosArray kids = firstRootPages[PdfNames.Kids] as PdfCosArray;
            kids.Add(secondRootPages);
            secondRootPages[PdfNames.Parent] = firstRootPages;
        }

        /// <summary>
        /// Walks a page tree recursively. A node's own MediaBox or CropBox replaces the one passed
        /// down from its parent, so each leaf receives the nearest values on its path from the
        /// root. A node with a Kids array is treated as internal; any other node is treated as a
        /// page. A null node, such as a kid that is not a dictionary, is ignored.
        /// </summary>
        internal static void EnableMenu(PdfCosDictionary pageTreeNode, PdfCosArray mediaBox, PdfCosArray cropBox)
        {
            if (pageTreeNode == null)
                return;

            if (pageTreeNode[PdfNames.MediaBox] != null)
                mediaBox = pageTreeNode[PdfNames.MediaBox] as PdfCosArray;
            if (pageTreeNode[PdfNames.CropBox] != null)
                cropBox = pageTreeNode[PdfNames.CropBox] as PdfCosArray;

            PdfCosArray kids = pageTreeNode[PdfNames.Kids] as PdfCosArray;
            if (kids != null)
            {
                for (int i = 0; i < kids.Length; i++)
                {
                   PdfMerger.EnableMenu(kids[i] as PdfCosDictionary, mediaBox, cropBox);
                }
            }
            else
            {
                RebuildToolbar(pageTreeNode, mediaBox, cropBox);
            }
        }

        /// <summary>
        /// First turns Contents into an array: a single stream is wrapped in a new array, and a
        /// missing entry becomes an empty array. It then puts a new stream built from
        /// FunctionResolver.OpenNode(12853) at the front. At the end it adds a stream built from
        /// FunctionResolver.OpenNode(12860), passed to ActionDictionary.ExtractDisk with a
        /// rectangle. Each call adds two streams.
        /// </summary>
        internal static void RebuildToolbar(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
        {
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
            if (contents == null)
            {
                contents = new PdfCosArray();
                PdfCosStream c = page[PdfNames.Contents] as PdfCosStream;
                if (c != null)
                    contents.Add(c);
                page[PdfNames.Contents] = contents;
            }

            PdfCosStream saveGraphics = new PdfCosStream();
            saveGraphics.InternalStream = new PdfBlockStream();
            ActionDictionary.OpenNode(saveGraphics.InternalStream, FunctionResolver.OpenNode(12853));
            contents.Insert(0, saveGraphics);

            PdfCosStream restoreGraphics = new PdfCosStream();
            restoreGraphics.InternalStream = new PdfBlockStream();
            ActionDictionary.OpenNode(restoreGraphics.InternalStream, FunctionResolver.OpenNode(12860));

            // The CropBox found on the page's path is used when present; otherwise the MediaBox is
            // used.
            PdfStandardRectangle rect = new PdfStandardRectangle(cropBox != null ? cropBox : mediaBox);
            ActionDictionary.ExtractDisk(restoreGraphics, rect);

            contents.Add(restoreGraphics);
        }

        /// <summary>
        /// Chains the source's top-level outline items after the target's last item. If the target
        /// has no outline, or its outline has no Last entry, the source outline replaces it, even
        /// when that outline is null. If the source outline has no First entry, nothing changes.
        /// </summary>
        private void MergeOutlines(PdfFile target, PdfFile source)
        {
            PdfCosDictionary firstOutline = target.AttachAspect[PdfNames.Outlines] as PdfCosDictionary;
            PdfCosDictionary secondOutline = source.AttachAspect[PdfNames.Outlines] as PdfCosDictionary;

            if (firstOutline == null)
            {
                target.AttachAspect[PdfNames.Outlines] = secondOutline;
            }
            else if (secondOutline != null)
            {
                PdfCosDictionary firstLast = firstOutline[PdfNames.Last] as PdfCosDictionary;

                if (firstLast == null)
                {
                    target.AttachAspect[PdfNames.Outlines] = secondOutline;
                    return;
                }

                PdfCosDictionary secondFirst = secondOutline[PdfNames.First] as PdfCosDictionary;

                if (secondFirst != null)
                {
                    // The counts are summed. For example, a target Count of 4 and a source Count
                    // of 2 give 6.
                    int totalCount = firstOutline.PublishPartition(PdfNames.Count, 0);
                    int countToAdd = secondOutline.PublishPartition(PdfNames.Count, 0);

                    totalCount += countToAdd;
                    firstOutline[PdfNames.Count] = new PdfCosNumber(totalCount);

                    firstLast[PdfNames.Next] = secondFirst;
                    secondFirst[PdfNames.Prev] = firstLast;
                    firstOutline[PdfNames.Last] = secondOutline[PdfNames.Last];

                    // Only the source's top-level siblings, found by following Next, are given the
                    // target outline as their parent. Deeper items keep their existing Parent
                    // links.
                    while (secondFirst != null)
                    {
                        secondFirst[PdfNames.Parent] = firstOutline;
                        secondFirst = secondFirst[PdfNames.Next] as PdfCosDictionary;
                    }
                }
            }
        }

        /// <summary>
        /// If only the source has OCProperties, the target adopts that dictionary as a whole. When
        /// both have one, the OCGs and Configs arrays are appended without removing duplicates, and
        /// D is merged entry by entry.
        /// </summary>
        private void MergeOptionalContent(PdfFile target, PdfFile source)
        {
            PdfCosDictionary firstOptContext = target.AttachAspect[PdfNames.OCProperties] as PdfCosDictionary;
            PdfCosDictionary secondOptContext = source.AttachAspect[PdfNames.OCProperties] as PdfCosDictionary;

            if (secondOptContext != null)
            {
                if (firstOptContext == null)
                {
                    target.AttachAspect[PdfNames.OCProperties] = secondOptContext;
                }
                else
                {
                    PdfCosArray first_OCGs = firstOptContext[PdfNames.OCGs] as PdfCosArray;
                    PdfCosArray second_OCGs = secondOptContext[PdfNames.OCGs] as PdfCosArray;

                    if (second_OCGs != null)
                    {
                        if (first_OCGs == null)
                        {
                            firstOptContext[PdfNames.OCGs] = second_OCGs;
                        }
                        else
                        {
                            first_OCGs.AddRange(second_OCGs);
                        }
                    }

                    PdfCosDictionary first_D = firstOptContext[PdfNames.D] as PdfCosDictionary;
                    PdfCosDictionary second_D = secondOptContext[PdfNames.D] as PdfCosDictionary;

                    if (second_D != null)
                    {
                        if (first_D == null)
                        {
                            firstOptContext[PdfNames.D] = second_D;
                        }
                        else
                        {
                            MergeOptionalContentConfiguration(first_D, second_D);
                        }
                    }

                    PdfCosArray first_Configs = firstOptContext[PdfNames.Configs] as PdfCosArray;
                    PdfCosArray second_Configs = secondOptContext[PdfNames.Configs] as PdfCosArray;

                    if (second_Configs != null)
                    {
                        if (first_Configs == null)
                        {
                            firstOptContext[PdfNames.Configs] = second_Configs;
                        }
                        else
                        {
                            first_Configs.AddRange(second_Configs);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For scalar entries the target's value is kept, so the first document's value wins. Array
        /// entries are concatenated, with the target's items first.
        /// </summary>
        private void MergeOptionalContentConfiguration(PdfCosDictionary target, PdfCosDictionary source)
        {
            MergeEntry(target, source, PdfNames.Name);
            MergeEntry(target, source, PdfNames.Creator);
            MergeEntry(target, source, PdfNames.BaseState);
            MergeArrayEntry(target, source, PdfNames.ON);
            MergeArrayEntry(target, source, PdfNames.OFF);
            MergeEntry(target, source, PdfNames.Intent);
            MergeArrayEntry(target, source, PdfNames.AS);
            MergeArrayEntry(target, source, PdfNames.Order);
            MergeEntry(target, source, PdfNames.ListMode);
            MergeArrayEntry(target, source, PdfNames.RBGroups);
            MergeArrayEntry(target, source, PdfNames.Locked);
        }

        /// <summary>
        /// Copies the source value only when the target has no value under the key. The same object
        /// is stored, so both dictionaries then refer to it.
        /// </summary>
        private void MergeEntry(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
        {
            PdfCosObject o = target[key];
            PdfCosObject o2 = source[key];
            if (o2 != null)
            {
                if (o == null)
                {
                    target[key] = o2;
                }
            }
        }

        /// <summary>
        /// A target value that is not an array counts as absent and is overwritten by the source's
        /// array object itself. When the target already has an array, the source items are appended
        /// to it.
        /// </summary>
        private void MergeArrayEntry(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
        {
            PdfCosArray a1 = target[key] as PdfCosArray;
            PdfCosArray a2 = source[key] as PdfCosArray;

            if (a2 != null)
            {
                if (a1 == null)
                {
                    target[key] = a2;
                }
                else
                {
                    a1.AddRange(a2);
                }
            }
        }
        /// <summary>
        /// Skipped when the input has no Names dictionary or no entry under the key. Otherwise the
        /// entry is wrapped in a new AssemblyResolver, ExtractMethod is called on it, and the
        /// result is folded into the accumulator through ExtractDisk.
        /// </summary>
        private void AddNameTree(AssemblyResolver tree, PdfCosDictionary names, PdfCosName key)
        {
            if (names != null)
            {
                PdfCosDictionary oldContainer = names[key] as PdfCosDictionary;
                if (oldContainer != null)
                {
                    AssemblyResolver container = new AssemblyResolver(oldContainer);
                    container.ExtractMethod();
                    tree.ExtractDisk(container);
                }
            }
        }

        /// <summary>
        /// A key is added only for accumulators where OpenReference returns false. Each such tree
        /// goes through SortContext and then SearchView(32) before its OpenNode value is stored.
        /// </summary>
        private PdfCosDictionary BuildNamesDictionary()
        {
            PdfCosDictionary names = new PdfCosDictionary();

            if (!destinationsTree.OpenReference())
            {
                destinationsTree.SortContext();
                destinationsTree.SearchView(32);
                names[PdfNames.Dests] = destinationsTree.OpenNode;
            }

            if (!javaScriptTree.OpenReference())
            {
                javaScriptTree.SortContext();
                javaScriptTree.SearchView(32);
                names[PdfNames.JavaScript] = javaScriptTree.OpenNode;
            }

            if (!embeddedFilesTree.OpenReference())
            {
                embeddedFilesTree.SortContext();
                embeddedFilesTree.SearchView(32);
                names[PdfNames.EmbeddedFiles] = embeddedFilesTree.OpenNode;
            }

            return names;
        }

        /// <summary>
        /// If the target has no AcroForm, it adopts the source's. Otherwise the target is given a
        /// Fields array if it lacks one, and each top-level source field is merged into it by
        /// MergeField, which skips entries that are not dictionaries.
        /// </summary>
        private void MergeForms(PdfFile target, PdfFile source)
        {
            PdfCosDictionary firstForm = target.AttachAspect[PdfNames.AcroForm] as PdfCosDictionary;
            PdfCosDictionary secondForm = source.AttachAspect[PdfNames.AcroForm] as PdfCosDictionary;

            if (secondForm != null)
            {
                if (firstForm == null)
                {
                    target.AttachAspect[PdfNames.AcroForm] = secondForm;
                }
                else
                {
                    PdfCosArray firstFields = firstForm[PdfNames.Fields] as PdfCosArray;

                    if (firstFields == null)
                    {
                        firstFields = new PdfCosArray();
                        firstForm[PdfNames.Fields] = firstFields;
                    }

                    PdfCosArray secondFields = secondForm[PdfNames.Fields] as PdfCosArray;

                    if (secondFields != null)
                    {
                        if (secondFields.Length > 0)
                        {
                            for (int i = 0; i < secondFields.Length; i++)
                            {
                                MergeField(secondFields[i] as PdfCosDictionary, firstFields);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches fields by the string stored under PdfNames.T, which defaults to empty. A field
        /// with an empty value is always appended, and only the first match in the list is used. If
        /// both matching fields have Kids, each child of the source field is merged recursively
        /// into the target field's Kids.
        /// </summary>
        private void MergeField(PdfCosDictionary field, PdfCosArray fields)
        {
            if (field == null)
                return;

            string partialName;

            string name = field.GetKeyValueAsString(PdfNames.T, "");
            if (name == "")
            {
                fields.Add(field);
                return;
            }

            bool added = false;
            for (int i = 0; i < fields.Length; i++)
            {
                PdfCosDictionary item = fields[i] as PdfCosDictionary;
                partialName = item.GetKeyValueAsString(PdfNames.T, "");

                if (partialName == name)
                {
                    PdfCosArray kids_1 = field[PdfNames.Kids] as PdfCosArray;
                    PdfCosArray kids_2 = item[PdfNames.Kids] as PdfCosArray;

                    if (kids_1 != null && kids_2 != null)
                    {
                        for (int k = 0; k < kids_1.Length; k++)
                        {
                            MergeField(kids_1[k] as PdfCosDictionary, kids_2);
                        }
                    }
                    else if (kids_1 == null && kids_2 == null)
                    {
                        AssemblyProvider.FreeDialog(item);

                        ReplaceWidgetAnnotation(item);

                        AssemblyProvider.FreeDialog(field);

                        ReplaceWidgetAnnotation(field);

                        kids_1 = field[PdfNames.Kids] as PdfCosArray;
                        kids_2 = item[PdfNames.Kids] as PdfCosArray;
                        kids_2.AddRange(kids_1);
                    }
                    else if (kids_1 == null && kids_2 != null)
                    {
                        AssemblyProvider.FreeDialog(field);
                        ReplaceWidgetAnnotation(field);
                        kids_1 = field[PdfNames.Kids] as PdfCosArray;
                        kids_2.AddRange(kids_1);
                    }
                    else
                    {
                        AssemblyProvider.FreeDialog(item);

                        ReplaceWidgetAnnotation(item);

                        kids_2 = item[PdfNames.Kids] as PdfCosArray;
                        kids_2.AddRange(kids_1);
                    }

                    added = true;
                    break;
                }
            }

            // A named field with no match among the top-level entries is appended as is.
            if (!added)
                fields.Add(field);
        }

        /// <summary>
        /// Reads the first kid and the dictionary stored under PdfNames.P on that kid. If that
        /// dictionary exists, the first slot in its Annots that holds the field dictionary itself
        /// is replaced with the kid. If Annots is missing, an empty array is created, so the loop
        /// finds nothing, but the dictionary gains an empty Annots entry.
        /// </summary>
        private void ReplaceWidgetAnnotation(PdfCosDictionary field)
        {
            PdfCosArray kids = field[PdfNames.Kids] as PdfCosArray;

            PdfCosDictionary v1Kids0 = kids[0] as PdfCosDictionary;
            PdfCosDictionary parent = v1Kids0[PdfNames.P] as PdfCosDictionary;

            if (parent != null)
            {
                PdfCosArray annots = parent[PdfNames.Annots] as PdfCosArray;

                if (annots == null)
                {
                    annots = new PdfCosArray();
                    parent[PdfNames.Annots] = annots;
                }

                for (int i = 0; i < annots.Length; i++)
                {
                    // Both sides are cast to object so that the comparison checks reference
                    // identity and not any overloaded equality.
                    if ((object)annots[i] == (object)field)
                    {
                        annots[i] = v1Kids0;
                        return;
                    }
                }
            }
        }
    }
}
