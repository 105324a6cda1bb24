/*
 * Combines several PDF documents into one by using the first appended file as the output document
 * and attaching each later file's objects to it. The first AppendFile call wraps that file's page
 * tree root in a new root node and collects its Dests, JavaScript and EmbeddedFiles name trees.
 * Each later call hangs the input's page tree under that root and folds in its outlines, optional
 * content, name trees and form fields. Every page leaf that is visited has its content bracketed
 * by two added streams. Save rebuilds the Names entry from the collectors, prepares an optional
 * security handler with a random 16-byte ID, and writes the output.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Utilities
{
    /// <summary>
    /// Provides mode for PDF files merging.
    /// </summary>
    public class PdfMerger
    {
        /// <summary>
        /// The first appended file, which becomes the output document. It is null until AppendFile
        /// runs, and both Save and the DocumentInformation setter dereference it, so at least one
        /// file has to be appended before either is used.
        /// </summary>
        private PdfFile _outputPdfFile;
        /// <summary>
        /// Three collectors, one each for the Dests, JavaScript and EmbeddedFiles name trees. They
        /// gather entries from every appended file, including the first one.
        /// </summary>
        private SymbolResolver _dests;
        private SymbolResolver _javaScript;
        private SymbolResolver _embeddedFiles;
        private PdfDocumentInformation _documentInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfMerger"/> class.
        /// </summary>
        public PdfMerger()
        {
            // Each collector wraps its own container holding an empty Names array, so entries
            // gathered for the three trees are kept apart from one another.
            _dests = new SymbolResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
            _javaScript = new SymbolResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
            _embeddedFiles = new SymbolResolver(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
        }

        /// <summary>
        /// Gets or sets document information.
        /// </summary>
        public PdfDocumentInformation DocumentInformation 
        {
            get { return _documentInformation; }
            set
            {
                _documentInformation = value;

                // A non-null value hands its ConnectActivity to the output's DisposeSymbol. Null
                // clears DisposeSymbol and also sets the output's Metadata entry to null.
                if (_documentInformation != null)
                {
                    _outputPdfFile.DisposeSymbol = _documentInformation.ConnectActivity;
                }
                else
                {
                    _outputPdfFile.DisposeSymbol = null;
                    _outputPdfFile.EditDatabase[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Saves the PDF document to the specified path.
        /// </summary>
        /// <param name="fileName">The file.</param>
        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // File.Create overwrites any existing file. The stream is flushed and then disposed
            // after the stream-based Save returns.
            using (var fs = File.Create(fileName))
            {
                this.Save(fs, securityHandler, enableObjectCompression);
                fs.Flush();
            }
        }

        /// <summary>
        /// Appends the file.
        /// </summary>
        /// <param name="fileName">The input file name.</param>
        /// <param name="password">The password to open the file.</param>
        public void AppendFile(string fileName, string password = null)
        {
            // The file stream is disposed as soon as AppendFile(Stream) returns.
            using (var fileStream = File.OpenRead(fileName))
            {
                AppendFile(fileStream, password);
            }
        }

        /// <summary>
        /// Merges the PDF files.
        /// </summary>
        /// <param name="outputFile">The output file.</param>
        /// <param name="inputFiles">The input files.</param>
        public static void MergeFiles(string outputFile, params string[] inputFiles)
        {
            // A null or empty list throws ArgumentException before any file is opened. A single
            // input is still appended and saved.
            if (inputFiles == null || inputFiles.Length == 0)
            {
                throw new ArgumentException(ActivatorEditor.ConnectActivity(14834));
            }

            var pdfMerger = new PdfMerger();

            // Files are appended in array order. The first one becomes the output document, and
            // its pages come first in the result.
            for (int i = 0; i < inputFiles.Length; i++)
            {
                pdfMerger.AppendFile(inputFiles[i]);
            }

            pdfMerger.Save(outputFile);
        }

        /// <summary>
        /// Merges the PDF files.
        /// </summary>
        /// <param name="output">The output stream.</param>
        /// <param name="input">The input streams.</param>
        public static void MergeFiles(Stream output, params Stream[] input)
        {
            // A null or empty array throws before any work is done. The caller's streams are not
            // disposed here.
            if (input == null || input.Length == 0)
            {
                throw new ArgumentException(ActivatorEditor.ConnectActivity(14834));
            }

            var pdfMerger = new PdfMerger();

            for (int i = 0; i < input.Length; i++)
            {
                pdfMerger.AppendFile(input[i]);
            }

            pdfMerger.Save(output);
        }

        /// <summary>
        /// Save the PDF document to the specified stream.
        /// </summary>
        /// <param name="output">The output stream.</param>
        /// <param name="securityHandler">The PDF security handler.</param>
        /// <param name="enableObjectCompression">Enable PDF object compression.</param>
        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // A single random source supplies both the 16 ID bytes and the final integer passed to
            // ReplaceStream. The same ID array is passed twice to ReplaceStream.
            var random = _outputPdfFile.SortSolution();
            byte[] id = new byte[16];
            random.NextBytes(id);

            PdfCosDictionary names = CreateNamesDictionary();
            // Names is overwritten only when CreateNamesDictionary added at least one key. If it
            // added none, the existing entry is left as it was.
            if (names.EnableDevice.Count != 0)
            {
                _outputPdfFile.EditDatabase[PdfNames.Names] = names;
            }

            if (securityHandler != null)
            {
                // The handler receives the same ID that the file is written with. This assignment
                // comes before EnableTemplate is called.
                securityHandler.CleanDialog = id;
                securityHandler.EnableTemplate();
            }

            _outputPdfFile.ReplaceStream(output, id, id, securityHandler, enableObjectCompression, random.Next());
        }

        /// <summary>
        /// Appends the file.
        /// </summary>
        /// <param name="input">The input stream.</param>
        /// <param name="password">The password.</param>
        public void AppendFile(Stream input, string password = null)
        {
            // The password is passed straight to PdfFileEx, and null means no password.
            PdfFileEx pdfFile = new PdfFileEx(input, password);
            this.AppendFile(pdfFile);
        }
 
        /// <summary>
        /// Appends the file.
        /// </summary>
        /// <param name="pdfFile">The PDF file.</param>
        public void AppendFile(PdfFileEx pdfFile)
        {
            // On the first call the input file itself becomes the output document. Later calls
            // only attach their content to it.
            if (_outputPdfFile == null)
            {
                _outputPdfFile = pdfFile;

                // Change the PDF page tree root.
                var pages = _outputPdfFile.EditDatabase[PdfNames.Pages] as PdfCosDictionary;
                // The new root gets Type Pages, Count copied from the old root (0 if that entry is
                // missing), and Kids holding only the old root. For example, a 5-page first file
                // gives a root with Count 5 and one kid. Later files are added as further kids.
                var root = new PdfCosDictionaryContainer();

                root[PdfNames.Type] = PdfNames.Pages;
                root[PdfNames.Count] = new PdfCosNumber(pages.SplitCommand(PdfNames.Count, 0));

                var kids = new PdfCosArray();
                kids.Add(pages);

                root[PdfNames.Kids] = kids;

                // Generate the resources of the first page.
                GenerateToolbar(pages, null, null);

                // The old root becomes an intermediate node: its Parent points at the new root,
                // which then replaces it in EditDatabase.
                pages[PdfNames.Parent] = root;

                _outputPdfFile.EditDatabase[PdfNames.Pages] = root;

                // The first file's own name trees also go into the collectors, so Save builds
                // Names the same way from every file.
                var names = _outputPdfFile.EditDatabase[PdfNames.Names] as PdfCosDictionary;

                // merge dests
                MergeNameTree(_dests, names, PdfNames.Dests);

                // merge javaScript
                MergeNameTree(_javaScript, names, PdfNames.JavaScript);

                // merge embeddedFiles
                MergeNameTree(_embeddedFiles, names, PdfNames.EmbeddedFiles);
            }
            else
            {
                // Order for later files: pages, outlines, optional content, name trees, then form
                // fields. Input objects are attached by reference into the output's structures.
                MergePages(_outputPdfFile, pdfFile);

                // merge outlines
                MergeOutlines(_outputPdfFile, pdfFile);

                // merge optionalContent
                MergeOptionalContent(_outputPdfFile, pdfFile);

                var names = pdfFile.EditDatabase[PdfNames.Names] as PdfCosDictionary;

                // merge dests
                MergeNameTree(_dests, names, PdfNames.Dests);

                // merge javaScript
                MergeNameTree(_javaScript, names, PdfNames.JavaScript);

                // merge embeddedFiles
                MergeNameTree(_embeddedFiles, names, PdfNames.EmbeddedFiles);

                // merge acroForm
                MergeAcroForm(_outputPdfFile, pdfFile);
            }
        }

        /// <summary>
        /// Relies on the output root built by the first AppendFile, which has a Kids array. Counts
        /// are summed: an output with 5 pages plus an input with 3 gives 8. That total is written
        /// both to the root Count and to FindSolution.SelectProcess.
        /// </summary>
        private void MergePages(PdfFile outputPdfFile, PdfFile pdfFile)
        {
            var outputPages = outputPdfFile.EditDatabase[PdfNames.Pages] as PdfCosDictionary;
            var pdfFilePages = pdfFile.EditDatabase[PdfNames.Pages] as PdfCosDictionary;

            // The input's pages are bracketed before they are attached. Inherited boxes start as
            // null, so only boxes found on the input tree's own nodes apply.
            GenerateToolbar(pdfFilePages, null, null);

            int outputCount = outputPages.SplitCommand(PdfNames.Count, 0);
            int pdfFileCount = pdfFilePages.SplitCommand(PdfNames.Count, 0);
            outputCount += pdfFileCount;
            outputPages[PdfNames.Count] = new PdfCosNumber(outputCount);
            outputPdfFile.FindSolution.SelectProcess = outputCount;

            // Attach the input page tree root to the output page tree root kids array.
            var kids = outputPages[PdfNames.Kids] as PdfCosArray;

            kids.Add(pdfFilePages);

            // Set the input page tree root [Parent] to point to the output page tree root.
            pdfFilePages[PdfNames.Parent] = outputPages;
        }

        /// <summary>
        /// Starts the walk with an empty ancestor path.
        /// </summary>
        internal static void GenerateToolbar(PdfCosDictionary pageTreeNode, PdfCosArray mediaBox, PdfCosArray cropBox)
        {
            GenerateToolbar(pageTreeNode, mediaBox, cropBox, new List<PdfCosDictionary>());
        }

        /// <summary>
        /// Depth-first walk of a page tree. The nearest MediaBox and CropBox are carried down to
        /// descendants. A node without a Kids array is treated as a page and handed to
        /// FindTemplate.
        /// </summary>
        private static void GenerateToolbar(PdfCosDictionary pageTreeNode, PdfCosArray mediaBox, PdfCosArray cropBox, List<PdfCosDictionary> ancestors)
        {
            if (pageTreeNode == null)
            {
                return;
            }

            // A node already on the current path is skipped, so a Kids cycle ends that branch
            // instead of recursing forever.
            for (int i = 0; i < ancestors.Count; i++)
            {
                if (object.ReferenceEquals(ancestors[i], pageTreeNode))
                {
                    return;
                }
            }

            if (pageTreeNode[PdfNames.MediaBox] != null)
            {
                mediaBox = pageTreeNode[PdfNames.MediaBox] as PdfCosArray;
            }

            if (pageTreeNode[PdfNames.CropBox] != null)
            {
                cropBox = pageTreeNode[PdfNames.CropBox] as PdfCosArray;
            }

            var kids = pageTreeNode[PdfNames.Kids] as PdfCosArray;

            if (kids != null)
            {
                // The node is pushed before its kids are visited and popped afterwards, so the
                // list holds only the current path from the root.
                ancestors.Add(pageTreeNode);

                for (int i = 0; i < kids.Length; i++)
                {
                    GenerateToolbar(kids[i] as PdfCosDictionary, mediaBox, cropBox, ancestors);
                }

                ancestors.RemoveAt(ancestors.Count - 1);
            }
            else
            {
                FindTemplate(pageTreeNode, mediaBox, cropBox);
            }
        }

        /// <summary>
        /// Turns Contents into an array, puts one new stream at the front and adds another at the
        /// end, so the page's original content sits between them. For example, a single stream S
        /// becomes [first, S, last].
        /// </summary>
        internal static void FindTemplate(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
        {
            // Find the page content .

            var contents = page[PdfNames.Contents] as PdfCosArray;

            // A missing Contents entry, or a single stream, is replaced by an array. A page with
            // no content ends up with only the two new streams.
            if (contents == null)
            {
                contents = new PdfCosArray();
                var pdfStream = page[PdfNames.Contents] as PdfCosStream;

                if (pdfStream != null)
                {
                    contents.Add(pdfStream);
                }

                page[PdfNames.Contents] = contents;
            }

            // Save the graphics state.
            var saveGraphicsState = new PdfCosStream();
            saveGraphicsState.InternalStream = new PdfBlockStream();
            DirectoryInvoker.ConnectActivity(saveGraphicsState.InternalStream, ActivatorEditor.ConnectActivity(13402));
            // Inserted at index 0 so it comes before all of the page's original content.
            contents.Insert(0, saveGraphicsState);

            // Restore the graphics state.
            var restoreGraphicsState = new PdfCosStream();
            restoreGraphicsState.InternalStream = new PdfBlockStream();
            DirectoryInvoker.ConnectActivity(restoreGraphicsState.InternalStream, ActivatorEditor.ConnectActivity(13409));

            // CropBox takes precedence over MediaBox. Each may come from the page itself or from
            // the nearest ancestor that defines it.
            var pageRectangle = new PdfStandardRectangle(cropBox != null ? cropBox : mediaBox);
            DirectoryInvoker.DisconnectMemory(restoreGraphicsState, pageRectangle);

            // Appended last, after the closing stream has been given the page rectangle.
            contents.Add(restoreGraphicsState);
        }

        private void MergeOutlines(PdfFile outputPdfFile, PdfFile pdfFile)
        {
            var outputOutlines = outputPdfFile.EditDatabase[PdfNames.Outlines] as PdfCosDictionary;
            var inputOutlines = pdfFile.EditDatabase[PdfNames.Outlines] as PdfCosDictionary;

            // If the output has no outline root, the input's root is used as is, even when it is
            // null.
            if (outputOutlines == null)
            {
                outputPdfFile.EditDatabase[PdfNames.Outlines] = inputOutlines;
                return;
            }

            if (inputOutlines != null)
            {
                var last = outputOutlines[PdfNames.Last] as PdfCosDictionary;

                // An output outline root with no Last item is replaced entirely by the input's
                // root.
                if (last == null)
                {
                    outputPdfFile.EditDatabase[PdfNames.Outlines] = inputOutlines;
                    return;
                }

                // If the input root has no First item, nothing is merged.
                var first = inputOutlines[PdfNames.First] as PdfCosDictionary;

                if (first != null)
                {
                    // The root counts are added together; for example, 4 + 2 gives 6.
                    int outputCount = outputOutlines.SplitCommand(PdfNames.Count, 0);
                    int pdfFileCount = inputOutlines.SplitCommand(PdfNames.Count, 0);
                    outputCount += pdfFileCount;
                    outputOutlines[PdfNames.Count] = new PdfCosNumber(outputCount);

                    // Link the outputPdfFile outlines collection last item with the first item of the input PDF file outlines collection.

                    last[PdfNames.Next] = first;
                    // The input's top-level chain is spliced onto the end of the output's chain,
                    // and the output root's Last moves to the input's last item.
                    first[PdfNames.Prev] = last;
                    outputOutlines[PdfNames.Last] = inputOutlines[PdfNames.Last];

                    // Change the parent of all input outlines entries to the outputPdfFile outlines entry.
                    while (first != null)
                    {
                        // Each input top-level item is moved under the output root. The walk stops
                        // at the end of the chain, or at an item already parented to the output
                        // root, such as one reached again through a looping Next chain.
                        if (object.ReferenceEquals(first[PdfNames.Parent], outputOutlines))
                        {
                            break;
                        }

                        first[PdfNames.Parent] = outputOutlines;
                        first = first[PdfNames.Next] as PdfCosDictionary;
                    }
                }
            }
        }

        /// <summary>
        /// When the output has no optional content properties, the input's dictionary is taken
        /// whole. Otherwise the OCGs, D and Configs entries are each combined.
        /// </summary>
        private void MergeOptionalContent(PdfFile outputPdfFile, PdfFile pdfFile)
        {
            var outputProperties = outputPdfFile.EditDatabase[PdfNames.OCProperties] as PdfCosDictionary;
            var inputProperties = pdfFile.EditDatabase[PdfNames.OCProperties] as PdfCosDictionary;

            if (inputProperties != null)
            {
                // There are no output OC properties.
                if (outputProperties == null)
                {
                    outputPdfFile.EditDatabase[PdfNames.OCProperties] = inputProperties;
                    return;
                }

                // Merge OCGs.
                var ocgs1 = outputProperties[PdfNames.OCGs] as PdfCosArray;
                // The two OCG arrays are concatenated, and no duplicates are removed.
                var ocgs2 = inputProperties[PdfNames.OCGs] as PdfCosArray;

                if (ocgs2 != null)
                {
                    if (ocgs1 == null)
                    {
                        outputProperties[PdfNames.OCGs] = ocgs2;
                    }
                    else
                    {
                        ocgs1.AddRange(ocgs2);
                    }
                }

                // Merge optional content groups default viewing state specifications (.D).
                var d1 = outputProperties[PdfNames.D] as PdfCosDictionary;
                // The default configurations are merged entry by entry. For single-valued keys the
                // output's value wins, and array-valued keys are concatenated.
                var d2 = inputProperties[PdfNames.D] as PdfCosDictionary;

                if (d2 != null)
                {
                    if (d1 == null)
                    {
                        outputProperties[PdfNames.D] = d2;
                    }
                    else
                    {
                        MergeOptionalContentConfiguration(d1, d2);
                    }
                }

                // Merge optional content groups alternate states specifications (.Configs).
                var config1 = outputProperties[PdfNames.Configs] as PdfCosArray;
                // The alternate configuration arrays are concatenated.
                var config2 = inputProperties[PdfNames.Configs] as PdfCosArray;

                if (config2 != null)
                {
                    if (config1 == null)
                    {
                        outputProperties[PdfNames.Configs] = config2;
                    }
                    else
                    {
                        config1.AddRange(config2);
                    }
                }
            }
        }

        /// <summary>
        /// Name, Creator, BaseState, Intent and ListMode keep the target's value when it has one.
        /// ON, OFF, AS, Order, RBGroups and Locked get the source's items appended.
        /// </summary>
        private void MergeOptionalContentConfiguration(PdfCosDictionary target, PdfCosDictionary source)
        {           
            // Name.
            MergeEntry(target, source, PdfNames.Name);

            // Creator.
            MergeEntry(target, source, PdfNames.Creator);

            // Base state.
            MergeEntry(target, source, PdfNames.BaseState);

            // ON.
            MergeArrayEntry(target, source, PdfNames.ON);

            // OFF.
            MergeArrayEntry(target, source, PdfNames.OFF);

            // Intent.
            MergeEntry(target, source, PdfNames.Intent);

            // AS.
            MergeArrayEntry(target, source, PdfNames.AS);

            // Order.
            MergeArrayEntry(target, source, PdfNames.Order);

            // List mode.
            MergeEntry(target, source, PdfNames.ListMode);

            // Radio Button Groups.
            MergeArrayEntry(target, source, PdfNames.RBGroups);

            // Locked.
            MergeArrayEntry(target, source, PdfNames.Locked);
        }

        /// <summary>
        /// First value wins: the source value is used only when the target has nothing under the
        /// key.
        /// </summary>
        private void MergeEntry(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
        {
            var name1 = target[key];
            var name2 = source[key];

            if (name2 != null)
            {
                if (name1 == null)
                {
                    target[key] = name2;
                }
            }
        }

        /// <summary>
        /// Arrays are concatenated, target first. For example, target [a,b] and source [c] give
        /// [a,b,c]. A target value that is not an array counts as absent and is replaced by the
        /// source array.
        /// </summary>
        private void MergeArrayEntry(PdfCosDictionary target, PdfCosDictionary source, PdfCosName key)
        {
            var on1 = target[key] as PdfCosArray;
            var on2 = source[key] as PdfCosArray;

            if (on2 != null)
            {
                if (on1 == null)
                {
                    target[key] = on2;
                    return;
                }

                on1.AddRange(on2);
            }
        }

        /// <summary>
        /// Does nothing when the input has no Names dictionary or no tree under the key. Otherwise
        /// the tree is wrapped, OpenRegistry is called on it, and then it is passed to the
        /// collector's DisconnectMemory.
        /// </summary>
        private void MergeNameTree(SymbolResolver target, PdfCosDictionary names, PdfCosName key)
        {
            if (names != null)
            {
                var tree = names[key] as PdfCosDictionary;
                if (tree != null)
                {
                    var nameTree = new SymbolResolver(tree);
                    nameTree.OpenRegistry();

                    target.DisconnectMemory(nameTree);
                }
            }
        }

        /// <summary>
        /// A tree's key is written only when its collector's AllocatePartition returns false. In
        /// that case OrderEditor and then IncreaseSelection(32) are called before its
        /// ConnectActivity value is stored.
        /// </summary>
        private PdfCosDictionary CreateNamesDictionary()
        {
            var names = new PdfCosDictionary();

            if (!_dests.AllocatePartition())
            {
                _dests.OrderEditor();
                _dests.IncreaseSelection(32);
                names[PdfNames.Dests] = _dests.ConnectActivity;
            }

            if (!_javaScript.AllocatePartition())
            {
                _javaScript.OrderEditor();
                _javaScript.IncreaseSelection(32);
                names[PdfNames.JavaScript] = _javaScript.ConnectActivity;
            }

            if (!_embeddedFiles.AllocatePartition())
            {
                _embeddedFiles.OrderEditor();
                _embeddedFiles.IncreaseSelection(32);
                names[PdfNames.EmbeddedFiles] = _embeddedFiles.ConnectActivity;
            }

            return names;
        }

        private void MergeAcroForm(PdfFile outputPdfFile, PdfFile pdfFile)
        {
            var acroForm1 = outputPdfFile.EditDatabase[PdfNames.AcroForm] as PdfCosDictionary;
            var acroForm2 = pdfFile.EditDatabase[PdfNames.AcroForm] as PdfCosDictionary;

            if (acroForm2 != null)
            {
                if (acroForm1 == null)
                {
                    // If the output has no form dictionary, the input's dictionary is taken whole.
                    outputPdfFile.EditDatabase[PdfNames.AcroForm] = acroForm2;
                    return;
                }

                var fields1 = acroForm1[PdfNames.Fields] as PdfCosArray;
                // Makes sure the output has a Fields array to merge into.
                if (fields1 == null)
                {
                    fields1 = new PdfCosArray();
                    acroForm1[PdfNames.Fields] = fields1;
                }

                var fields2 = acroForm2[PdfNames.Fields] as PdfCosArray;

                if (fields2 != null)
                {
                    // Each top-level input field is merged by name into the output's fields.
                    if (fields2.Length > 0)
                    {
                        for (int i = 0; i < fields2.Length; i++)
                        {
                            MergeField(fields2[i] as PdfCosDictionary, fields1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fields without a T name are appended without any matching. A named field is compared
        /// against the array's fields by T, and only the first match is merged. If there is no
        /// match, the field is appended.
        /// </summary>
        private void MergeField(PdfCosDictionary field, PdfCosArray fields)
        {
            if (field == null)
            {
                return;
            }

            string fieldName = field.GetKeyValueAsString(PdfNames.T, "");

            if (fieldName == "")
            {
                fields.Add(field);
                return;
            }

            bool isInFields = false;

            for (int i = 0; i < fields.Length; i++)
            {
                var secondField = fields[i] as PdfCosDictionary;

                if (secondField.GetKeyValueAsString(PdfNames.T, "") == fieldName)
                {
                    var kids1 = field[PdfNames.Kids] as PdfCosArray;
                    var kids2 = secondField[PdfNames.Kids] as PdfCosArray;

                    // Fields are merged on the kids array level.
                    if (kids1 != null && kids2 != null)
                    {
                        // Both fields have Kids, so each input kid is merged by name into the
                        // existing field's Kids. Same-named descendants merge recursively, and new
                        // ones are added.
                        for (int j = 0; j < kids1.Length; j++)
                        {
                            MergeField(kids1[j] as PdfCosDictionary, kids2);
                        }
                    }

                    // Fields are merged on the widget annotation level.
                    else if (kids1 == null && kids2 == null)
                    {
                        // Create a kids array
                        StubDictionary.InsertMethod(secondField);

                        // ReplacePageAnnotation reads Kids[0] straight after this call, so
                        // InsertMethod has to leave a Kids array whose first item is a dictionary.
                        ReplacePageAnnotation(secondField);

                        // Create a kids array for field1.
                        StubDictionary.InsertMethod(field);

                        ReplacePageAnnotation(field);

                        // Merge both field annotations into the field kids array.
                        kids1 = field[PdfNames.Kids] as PdfCosArray;
                        kids2 = secondField[PdfNames.Kids] as PdfCosArray;

                        // The input field's kids move under the existing field and are reparented
                        // to it. The input field dictionary itself is never added to the fields
                        // array.
                        kids2.AddRange(kids1);
                        SetKidsParent(kids1, secondField);
                    }

                    // Merge fields kids array into the widget annotation level.
                    else if (kids1 == null && kids2 != null)
                    {
                        // Create a kids array for field1.
                        StubDictionary.InsertMethod(field);

                        // The input field is terminal but the existing one has Kids, so only the
                        // input side needs a Kids array built.
                        ReplacePageAnnotation(field);

                        // Merge both field annotations into the field kids array.
                        kids1 = field[PdfNames.Kids] as PdfCosArray;

                        kids2.AddRange(kids1);
                        SetKidsParent(kids1, secondField);
                    }
                    
                    // Merge widget annotations into the fields kids array.
                    else
                    {
                        // Create a kids array
                        StubDictionary.InsertMethod(secondField);

                        // The input field has Kids but the existing one is terminal, so only the
                        // existing side needs a Kids array built.
                        ReplacePageAnnotation(secondField);

                        // Merge the field1 kids into the field2 kids array.
                        kids2 = secondField[PdfNames.Kids] as PdfCosArray;
                        
                        kids2.AddRange(kids1);
                        SetKidsParent(kids1, secondField);
                    }

                    isInFields = true;

                    break;
                }
            }

            // A named field with no match in the array is added whole.
            if (!isInFields)
            {
                fields.Add(field);
            }
        }

        /// <summary>
        /// Entries that are not dictionaries are skipped and keep their old Parent.
        /// </summary>
        private static void SetKidsParent(PdfCosArray kids, PdfCosDictionary parent)
        {
            for (int k = 0; k < kids.Length; k++)
            {
                var kid = kids[k] as PdfCosDictionary;
                if (kid != null)
                {
                    kid[PdfNames.Parent] = parent;
                }
            }
        }

        /// <summary>
        /// Takes the page of the field's first kid and, in that page's Annots, replaces the first
        /// entry equal to the field with the kid. That way the page lists the widget rather than
        /// the field. A kid without a page changes nothing.
        /// </summary>
        private void ReplacePageAnnotation(PdfCosDictionary field)
        {
            var field2Annot = ((PdfCosArray)field[PdfNames.Kids])[0] as PdfCosDictionary;
            var page = field2Annot[PdfNames.P] as PdfCosDictionary;

            if (page != null)
            {
                var pageAnnots = page[PdfNames.Annots] as PdfCosArray;
                // A page with no Annots gets an empty array attached, and the loop then finds
                // nothing to replace.
                if (pageAnnots == null)
                {
                    pageAnnots = new PdfCosArray();
                    page[PdfNames.Annots] = pageAnnots;
                }

                for (int i = 0; i < pageAnnots.Length; i++)
                {
                    // Entries are compared with ==, and only the first matching entry is replaced.
                    if (pageAnnots[i] == field)
                    {
                        pageAnnots[i] = field2Annot;
                        return;
                    }
                }
            }
        }
    }
}
