/*
 * Combines several PDF documents into one by making the first appended file the output and
 * attaching each later file's structures onto its objects. Each AppendFile call merges the page
 * tree, outlines, optional content, AcroForm fields and three kinds of name tree into that output.
 * Dests, JavaScript and EmbeddedFiles entries are first gathered in accumulator name trees and
 * written into the catalog only by Save, which also creates a random document ID. At least one
 * AppendFile call must come before Save or before setting DocumentInformation, since both use the
 * output file that the first call sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Utilities
{
    /// <summary>
    /// Provides methods to merge multiple PDF files into a single file.
    /// </summary>
    public class PdfMerger
    {
        /// <summary>
        /// The first file passed to AppendFile; every later file is merged into its object graph,
        /// and this object is the one written by Save.
        /// </summary>
        PdfFile m_Output;
        /// <summary>
        /// Accumulators for the three name-tree kinds, filled from every appended file (the first
        /// one included) and turned into the catalog's Names dictionary by WriteNameTree.
        /// </summary>
        PdfNameTree m_Dests;
        PdfNameTree m_JavaScript;
        PdfNameTree m_EmbeddedFiles;

        PdfDocumentInformation m_DocumentInformation;


        /// <summary>
        /// Initializes an instance of the PdfMerger class.
        /// </summary>
        public PdfMerger()
		{


            // Each tree starts as a dictionary holding an empty Names array, so MergeNameTree has
            // a valid target before any file is appended.
            m_Dests = new PdfNameTree(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));
            m_JavaScript = new PdfNameTree(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));
            m_EmbeddedFiles = new PdfNameTree(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));


            
		}


        /// <summary>
        /// Writes through to the output file's Info entry, so it needs m_Output, which the first
        /// AppendFile call sets.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                return m_DocumentInformation;
            }
            set
            {
                m_DocumentInformation = value;

                // A non-null value sets Info to the object's own dictionary, so later edits to
                // that object still appear in the saved file.
                if (m_DocumentInformation != null)
                {
                    m_Output.Info = m_DocumentInformation.CosDictionary;
                }
                else
                {
                    // Clearing the information also removes the catalog's Metadata entry, so no
                    // document metadata is kept from the first file.
                    m_Output.Info = null;

                    m_Output.InternalDictionary[PdfNames.Metadata] = null;
                }
            }
        }

        /// <summary>
        /// Saves the merged PDF file.
        /// </summary>
        /// <param name="fileName">The file name of the merged file.</param>
        /// <param name="securityHandler">The security handler to apply to the merged file or null to set no security.</param>
        /// <param name="enableObjectCompression">true to compress objects, otherwise false.</param>
        public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {

            // File.Create overwrites any existing file, and the using block closes it after the
            // stream overload has written everything.
            using (var fst = System.IO.File.Create(fileName))
            {
                Save(fst, securityHandler, enableObjectCompression);
                fst.Flush();
            }
        }


        /// <summary>
        /// Appends file to the end of the file chain.
        /// </summary>
        /// <param name="fileName">File name of the file to append.</param>
        /// <param name="password">User password if encrypted.</param>
        public void AppendFile(string fileName, string password = null)
        {
            // The stream is disposed when this call returns, so it is open only while the file is
            // parsed and merged.
            using (var fs = System.IO.File.OpenRead(fileName))
            {
                this.AppendFile(fs, password);
            }
        }


        /// <summary>
        /// Merges multiple files into single file.
        /// </summary>
        /// <param name="outputFile">File name of output file.</param>
        /// <param name="inputFiles">File names of input files.</param>
        public static void MergeFiles(string outputFile, params string[] inputFiles)
        {
            // A null or empty list is rejected before any merger is created, so no output file is
            // created for it.
            if (inputFiles == null || inputFiles.Length == 0)
            {
                throw new ArgumentException("Input files are not specified.");
            }

            // Files are appended in array order, so page order follows the argument order, and the
            // result is saved with no security and no object compression.
            PdfMerger merger = new PdfMerger();

            for (int fileIndex = 0; fileIndex < inputFiles.Length; fileIndex++)
            {
                merger.AppendFile(inputFiles[fileIndex]);
            }

            merger.Save(outputFile);

        }


        /// <summary>
        /// Merges multiple files into single file.
        /// </summary>
        /// <param name="output">Output stream of merged file.</param>
        /// <param name="input">Input streams of files to merge.</param>
        public static void MergeFiles(Stream output, params Stream[] input)
        {
            // Same rule as the file-name overload: a null or empty stream list throws before
            // anything is written.
            if (input == null || input.Length == 0)
            {
                throw new ArgumentException("Input files are not specified.");
            }

            PdfMerger merger = new PdfMerger();

            for (int streamIndex = 0; streamIndex < input.Length; streamIndex++)
            {
                merger.AppendFile(input[streamIndex]);
            }

            merger.Save(output);

        }




        /// <summary>
        /// Saves the merged PDF file.
        /// </summary>
        /// <param name="output">The output stream.</param>
        /// <param name="securityHandler">The security handler to apply to the merged file or null to set no security.</param>
        /// <param name="enableObjectCompression">true to compress objects otherwise false.</param>
        public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
        {
            // The output file's own generator supplies both the document ID bytes and the extra
            // value passed to PdfFile.Save.
            Random randomNumberGenerator = m_Output.GetRandomNumberGenerator();
            byte[] documentId = new byte[16];
            randomNumberGenerator.NextBytes(documentId);

            // The accumulated name trees are built here, at save time, so names from every
            // appended file are sorted together only once.
            PdfCosDictionary container = WriteNameTree();

            // Names is replaced only when at least one tree has entries; if all three are empty,
            // the first file's own Names entry stays as it was.
            if (container.Items.Count > 0)
            {
                m_Output.InternalDictionary[PdfNames.Names] = container;
            }


            // The handler gets the document ID before EnableSecurity runs, so the security setup
            // is given the same ID that is written into the file.
            if (securityHandler != null)
            {
                securityHandler.SecondDocumentIdentifier = documentId;
                securityHandler.EnableSecurity();
            }

            // The same 16 random bytes are passed as both parts of the file identifier.
            m_Output.Save(output, documentId, documentId, securityHandler, enableObjectCompression, randomNumberGenerator.Next());


        }



        /// <summary>
        /// Appends file.
        /// </summary>
        /// <param name="input">Input stream of file to append.</param>
        /// <param name="password">User password if encrypted.</param>
        public void AppendFile(Stream input, string password = null)
        {
            // Opens the stream as a PDF using the optional user password; the result is then
            // merged like any other appended file.
            PdfFileEx pdfFile = new PdfFileEx(input, password);
            this.AppendFile(pdfFile);
        }




        /// <summary>
        /// Appends file.
        /// </summary>
        /// <param name="pdfFile">Input PDF file.</param>
        public void AppendFile(PdfFileEx pdfFile)
        {


            // The first file becomes the output itself, so its objects are changed in place rather
            // than copied.
            if (m_Output == null)
            {
                m_Output = pdfFile;

                // pages
                PdfCosDictionary outputPages = m_Output.InternalDictionary[PdfNames.Pages] as PdfCosDictionary;

                // A new root Pages node is placed above the file's original root, so each later
                // file's root can be added as a sibling under it.
                PdfCosDictionaryContainer pagesContainer = new PdfCosDictionaryContainer();
                pagesContainer[PdfNames.Type] = PdfNames.Pages;
                // The new root starts with the first file's page count, taken from its original
                // root's Count (0 if missing). For example, 3 pages gives Count 3.
                pagesContainer[PdfNames.Count] = new PdfCosNumber(outputPages.ConvertTo(PdfNames.Count, 0));
                PdfCosArray kids = new PdfCosArray();
                kids.Add(outputPages);
                pagesContainer[PdfNames.Kids] = kids;



                // The first file's pages get the same content wrapping that MergePageTree gives
                // later files, so every page in the result is treated alike.
                UpdatePageTreeRequests(outputPages, null, null);

                // The old root now points to the new node as its parent, so the tree stays
                // consistent in both directions.
                outputPages[PdfNames.Parent] = pagesContainer;

                m_Output.InternalDictionary[PdfNames.Pages] = pagesContainer;

                // The first file's own Dests, JavaScript and EmbeddedFiles are moved into the
                // accumulators; Save later writes them back in merged form.
                PdfCosDictionary names = m_Output.InternalDictionary[PdfNames.Names] as PdfCosDictionary;

                ReplaceNameTree(m_Dests, names, PdfNames.Dests);
                ReplaceNameTree(m_JavaScript, names, PdfNames.JavaScript);
                ReplaceNameTree(m_EmbeddedFiles, names, PdfNames.EmbeddedFiles);

                return;
            }


            // Order of merging for later files: pages, outlines, optional content, name trees,
            // then form fields.
            MergePageTree(m_Output, pdfFile);
            MergeTreeNode(m_Output, pdfFile);
            MergeOptionalContentGroups(m_Output, pdfFile);
            PdfCosDictionary namesDictionary = pdfFile.InternalDictionary[PdfNames.Names] as PdfCosDictionary;

            ReplaceNameTree(m_Dests, namesDictionary, PdfNames.Dests);
            ReplaceNameTree(m_JavaScript, namesDictionary, PdfNames.JavaScript);
            ReplaceNameTree(m_EmbeddedFiles, namesDictionary, PdfNames.EmbeddedFiles);

            MergeForms(m_Output, pdfFile);

        }




        /// <summary>
        /// Adds the input's whole page tree as one more child of the output's root Pages node and
        /// updates the total page count.
        /// </summary>
        private void MergePageTree(PdfFile output, PdfFile input)
        {


            PdfCosDictionary outputPages = output.InternalDictionary[PdfNames.Pages] as PdfCosDictionary;
            PdfCosDictionary inputPages = input.InternalDictionary[PdfNames.Pages] as PdfCosDictionary;

            // Content wrapping is applied before the input root is attached, so only the new
            // file's pages are processed here.
            UpdatePageTreeRequests(inputPages, null, null);

            // Counts are added: an output root with 8 pages and an input with 5 gives Count 13. A
            // missing Count is read as 0.
            int outputCount = outputPages.ConvertTo(PdfNames.Count, 0);
            int inputCount = inputPages.ConvertTo(PdfNames.Count, 0);

            outputCount += inputCount;


            outputPages[PdfNames.Count] = new PdfCosNumber(outputCount);

            // The running page total is also stored on the output's MemoryBlock as RequestCount.
            output.MemoryBlock.RequestCount = outputCount;


            (outputPages[PdfNames.Kids] as PdfCosArray).Add(inputPages);

            // Setting Parent on the input root links it under the output's root node, matching the
            // Kids entry added just above.
            inputPages[PdfNames.Parent] = outputPages;
             


        }

        /// <summary>
        /// Walks a page tree depth-first and carries MediaBox and CropBox down, so each leaf page
        /// gets the nearest box from itself or an ancestor.
        /// </summary>
        internal static void UpdatePageTreeRequests(PdfCosDictionary cosDictionary, PdfCosArray mediaBoxArray, PdfCosArray cropBoxArray)
        {
            if (cosDictionary == null)
            {
                return;
            }

            // A box found on this node replaces the inherited one for this node and everything
            // below it.
            if (cosDictionary[PdfNames.MediaBox] != null)
            {
                mediaBoxArray = cosDictionary[PdfNames.MediaBox] as PdfCosArray;
            }

            if (cosDictionary[PdfNames.CropBox] != null)
            {
                cropBoxArray = cosDictionary[PdfNames.CropBox] as PdfCosArray;
            }

            PdfCosArray kids = cosDictionary[PdfNames.Kids] as PdfCosArray;

            // A node with a Kids array is treated as an intermediate node: its children are
            // visited and the node itself gets no content changes.
            if (kids != null)
            {

                for (int counter = 0; counter < kids.Length; counter++)
                {
                    UpdatePageTreeRequests(kids[counter] as PdfCosDictionary, mediaBoxArray, cropBoxArray);
                }

                return;
            }



            // A node without Kids is treated as a page and has its content wrapped.
            UpdatePageRequests(cosDictionary, mediaBoxArray, cropBoxArray);


        }

        /// <summary>
        /// Changes a page's Contents so that new streams can be added before and after the existing
        /// content.
        /// </summary>
        internal static void UpdatePageRequests(PdfCosDictionary cosDictionary, PdfCosArray mediaBoxArray, PdfCosArray cropBoxArray)
        {

            // Contents may be a single stream or an array; a single stream is wrapped in a new
            // array, and a missing entry becomes an empty array.
            PdfCosArray contents = cosDictionary[PdfNames.Contents] as PdfCosArray;

            if (contents == null)
            {
                contents = new PdfCosArray();
                
                PdfCosStream currentContents = cosDictionary[PdfNames.Contents] as PdfCosStream;

                if (currentContents != null)
                {
                    contents.Add(currentContents);
                }
                cosDictionary[PdfNames.Contents] = contents;
            }


            // The stream placed first saves the graphics state and applies a 0.7 scale with a (10,
            // 30) offset to all existing content. For example, the point (100, 100) is drawn at
            // (80, 100).
            PdfCosStream newStream1 = new PdfCosStream();

            newStream1.InternalStream = new PdfBlockStream();
            PdfContentStreamWriter.WriteLine(newStream1.InternalStream, "\r\nq 0.7 0 0 0.7 10 30 cm \r\n");

            contents.Insert(0, newStream1);

            PdfCosStream newStream = new PdfCosStream();

            newStream.InternalStream = new PdfBlockStream();
            PdfContentStreamWriter.WriteLine(newStream.InternalStream, "\r\none \r\n");

            // The crop box is used when one was found on the page or its ancestors; otherwise the
            // inherited media box is used. The rectangle is written into the stream added last.
            PdfStandardRectangle mediaBox = new PdfStandardRectangle((cropBoxArray != null) ? cropBoxArray : mediaBoxArray);

            PdfContentStreamWriter.WritePdfRectangle(newStream, mediaBox);
            contents.Add(newStream);






        }



        /// <summary>
        /// Joins the input's top-level outline items to the end of the output's outline list.
        /// </summary>
        private void MergeTreeNode(PdfFile output, PdfFile input)
        {
            PdfCosDictionary outputOutlines = output.InternalDictionary[PdfNames.Outlines] as PdfCosDictionary;
            PdfCosDictionary inputOutlines = input.InternalDictionary[PdfNames.Outlines] as PdfCosDictionary;

            // If the output has no outline, the input's outline root (possibly null) is used as it
            // is.
            if (outputOutlines == null)
            {
                output.InternalDictionary[PdfNames.Outlines] = inputOutlines;
                return;
            }

            if (inputOutlines != null)
            {

                // An output outline with no Last item is treated as empty and replaced by the
                // input's outline.
                PdfCosDictionary outputLast = outputOutlines[PdfNames.Last] as PdfCosDictionary;


                if (outputLast == null)
                {
                    output.InternalDictionary[PdfNames.Outlines] = inputOutlines;
                    return;
                }

                // Nothing is linked when the input outline has no First item.
                PdfCosDictionary inputFirst = inputOutlines[PdfNames.First] as PdfCosDictionary;

                if (inputFirst != null)
                {

                    // The two Count values are added: 4 and 2 gives 6. A missing Count is read as
                    // 0.
                    int outputCount = outputOutlines.ConvertTo(PdfNames.Count, 0);
                    int inputCount = inputOutlines.ConvertTo(PdfNames.Count, 0);

                    outputCount += inputCount;

                    outputOutlines[PdfNames.Count] = new PdfCosNumber(outputCount);

                    // The output's last item and the input's first item are linked in both
                    // directions, and the output's Last then moves to the input's last item.
                    outputLast[PdfNames.Next] = inputFirst;
                    inputFirst[PdfNames.Prev] = outputLast;

                    outputOutlines[PdfNames.Last] = inputOutlines[PdfNames.Last];

                    // Each input top-level item is moved under the output root by following Next
                    // links; the chain now ends at the input's old last item.
                    while (inputFirst != null)
                    {
                        inputFirst[PdfNames.Parent] = outputOutlines;
                        inputFirst = inputFirst[PdfNames.Next] as PdfCosDictionary;
                    }


                }


            }

        }



        /// <summary>
        /// Merges optional content properties: group lists and alternate configurations are joined,
        /// and the default configurations are combined entry by entry.
        /// </summary>
        private void MergeOptionalContentGroups(PdfFile output, PdfFile input)
        {
            PdfCosDictionary outputContentProperties = output.InternalDictionary[PdfNames.OCProperties] as PdfCosDictionary;
            PdfCosDictionary inputContentProperties = input.InternalDictionary[PdfNames.OCProperties] as PdfCosDictionary;

            if (inputContentProperties != null)
            {
                // If the output has no OCProperties, the input's whole dictionary is used and no
                // further merging happens.
                if (outputContentProperties == null)
                {
                    output.InternalDictionary[PdfNames.OCProperties] = inputContentProperties;
                    return;
                }

                PdfCosArray outputGroups = outputContentProperties[PdfNames.OCGs] as PdfCosArray;
                PdfCosArray inputGroups = inputContentProperties[PdfNames.OCGs] as PdfCosArray;

                // Input groups are appended to the output's OCGs array, or used as the array when
                // the output has none.
                if (inputGroups != null)
                {
                    if (outputGroups == null)
                    {
                        outputContentProperties[PdfNames.OCGs] = inputGroups;
                    }
                    else
                    {

                        outputGroups.AddRange(inputGroups);
                    }

                }

                // Default configuration D: taken from the input when the output has none,
                // otherwise merged member by member.
                PdfCosDictionary outputD = outputContentProperties[PdfNames.D] as PdfCosDictionary;
                PdfCosDictionary inputD = inputContentProperties[PdfNames.D] as PdfCosDictionary;

                if (inputD != null)
                {
                    if (outputD == null)
                    {
                        outputContentProperties[PdfNames.D] = inputD;
                    }
                    else
                    {
                        MergeOptionalContentGroupMembers(outputD, inputD);
                    }
                }



                // Alternate configurations are joined in the same way as OCGs; the return below
                // only skips the end of the method.
                PdfCosArray outputConfigs = outputContentProperties[PdfNames.Configs] as PdfCosArray;
                PdfCosArray inputConfigs = inputContentProperties[PdfNames.Configs] as PdfCosArray;

                if (inputConfigs != null)
                {
                    if (outputConfigs == null)
                    {
                        outputContentProperties[PdfNames.Configs] = inputConfigs;
                        return;
                    }

                    outputConfigs.AddRange(inputConfigs);
                }




            }


        }

        /// <summary>
        /// Keeps the output's single-valued entries and fills only the ones it lacks, while array
        /// entries such as ON, OFF and Order are joined.
        /// </summary>
        private void MergeOptionalContentGroupMembers(PdfCosDictionary outputGroup, PdfCosDictionary inputGroup)
        {
            ReplaceTextValue(outputGroup, inputGroup, PdfNames.Name);
            ReplaceTextValue(outputGroup, inputGroup, PdfNames.Creator);
            ReplaceTextValue(outputGroup, inputGroup, PdfNames.BaseState);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.ON);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.OFF);
            ReplaceTextValue(outputGroup, inputGroup, PdfNames.Intent);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.AS);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.Order);
            ReplaceTextValue(outputGroup, inputGroup, PdfNames.ListMode);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.RBGroups);
            ReplaceGroupArray(outputGroup, inputGroup, PdfNames.Locked);

        }


        /// <summary>
        /// The output's value wins. The input's value is copied only when the output has none for
        /// this key.
        /// </summary>
        private void ReplaceTextValue(PdfCosDictionary outputGroup, PdfCosDictionary inputGroup, PdfCosName key)
        {
            PdfCosObject outputName = outputGroup[key];
            PdfCosObject inputName = inputGroup[key];

            if (inputName != null && outputName == null)
            {
                outputGroup[key] = inputName;
            }

        }

        /// <summary>
        /// Joins the two arrays for this key. The input's array is used as it is when the output
        /// lacks one, and nothing changes when the input lacks one.
        /// </summary>
        private void ReplaceGroupArray(PdfCosDictionary outputGroup, PdfCosDictionary inputGroup, PdfCosName key)
        {
            PdfCosArray outputGroups = outputGroup[key] as PdfCosArray;
            PdfCosArray inputGroups = inputGroup[key] as PdfCosArray;

            if (inputGroups != null)
            {
                if (outputGroups == null)
                {
                    outputGroup[key] = inputGroups;
                    return;
                }

                outputGroups.AddRange(inputGroups);
            }



        }


        /// <summary>
        /// Merges one kind of name tree from a Names dictionary into the given accumulator. A
        /// missing Names dictionary or a missing subtree leaves the accumulator unchanged.
        /// </summary>
        private void ReplaceNameTree(PdfNameTree outputNameTree, PdfCosDictionary inputNames, PdfCosName name)
        {

            if (inputNames != null)
            {
                PdfCosDictionary inputNameTree = inputNames[name] as PdfCosDictionary;

                if (inputNameTree != null)
                {

                    // References are resolved before merging so the accumulator receives the
                    // entries the references point to.
                    PdfNameTree tree = new PdfNameTree(inputNameTree);
                    tree.ResolveReferences();
                    outputNameTree.MergeNameTree(tree);

                }

            }


        }

        /// <summary>
        /// Builds a Names dictionary from the accumulators, with one entry for each non-empty tree;
        /// when all three are empty the result has no items.
        /// </summary>
        private PdfCosDictionary WriteNameTree()
        {
            PdfCosDictionary container = new PdfCosDictionary();

            // Each tree is sorted before BuildKids(32) and before it is written.
            if (!m_Dests.IsEmpty())
            {
                m_Dests.Sort();

                m_Dests.BuildKids(32);


                container[PdfNames.Dests] = m_Dests.CosDictionary;

            }

            if (!m_JavaScript.IsEmpty())
            {
                m_JavaScript.Sort();

                m_JavaScript.BuildKids(32);


                container[PdfNames.JavaScript] = m_JavaScript.CosDictionary;

            }

            if (!m_EmbeddedFiles.IsEmpty())
            {
                m_EmbeddedFiles.Sort();

                m_EmbeddedFiles.BuildKids(32);


                container[PdfNames.EmbeddedFiles] = m_EmbeddedFiles.CosDictionary;

            }


            // The caller tests the item count to decide whether to replace the catalog's Names
            // entry.
            return container;
        }

        /// <summary>
        /// Merges the input's AcroForm into the output's. Only the Fields array is merged; other
        /// entries of the input's form dictionary are not copied when both files have one.
        /// </summary>
        private void MergeForms(PdfFile output, PdfFile input)
        {


            PdfCosDictionary outputForms = output.InternalDictionary[PdfNames.AcroForm] as PdfCosDictionary;
            PdfCosDictionary inputForms = input.InternalDictionary[PdfNames.AcroForm] as PdfCosDictionary;

            if (inputForms == null)
            {

                return;
            }


            // If the output has no form, the input's whole form dictionary is used.
            if (outputForms == null)
            {

                output.InternalDictionary[PdfNames.AcroForm] = inputForms;


                return;
            }



            // copy fields
            PdfCosArray outputFields = outputForms[PdfNames.Fields] as PdfCosArray;
            // An empty Fields array is created when missing, so MergeField always has an array to
            // add to.
            if (outputFields == null)
            {
                outputFields = new PdfCosArray();
                outputForms[PdfNames.Fields] = outputFields;
            }



            PdfCosArray inputFields = inputForms[PdfNames.Fields] as PdfCosArray;
            if (inputFields != null)
            {

                if (inputFields.Length > 0)
                {
                    for (int counter = 0; counter < inputFields.Length; counter++)
                    {
                        // Each top-level input field is merged by name; entries that are not
                        // dictionaries pass null, which MergeField ignores.
                        MergeField(inputFields[counter] as PdfCosDictionary, outputFields);
                    }
                }
            }



        }


        /// <summary>
        /// Adds one field to a Fields or Kids array. A field whose partial name T matches an
        /// existing entry is joined with it instead of being added as a separate field.
        /// </summary>
        private void MergeField(PdfCosDictionary inputField, PdfCosArray outputFields)
        {
            if (inputField == null)
            {
                return;
            }

            string name = inputField.GetKeyValueAsString(PdfNames.T, "");

            // A field with no name, or an empty one, cannot match any other field and is appended
            // as it is.
            if (name == "")
            {

                outputFields.Add(inputField);

                return;
            }

            bool fieldAdded = false;

            // Only the first entry with the same name is merged into, because of the break after a
            // match.
            for (int counter = 0; counter < outputFields.Length; counter++)
            {
                PdfCosDictionary outputField = outputFields[counter] as PdfCosDictionary;

                string outputFieldName = outputField.GetKeyValueAsString(PdfNames.T, "");

                if (outputFieldName == name)
                {

                    // Despite its name, this variable holds the input field's Kids; the other
                    // holds the matching output field's Kids.
                    PdfCosArray outputKids = inputField[PdfNames.Kids] as PdfCosArray;
                    PdfCosArray outputDictKids = outputField[PdfNames.Kids] as PdfCosArray;



                    // Both fields already have children: each input child is merged recursively
                    // into the output's children, so child names are matched at the next level
                    // down.
                    if (outputKids != null && outputDictKids != null)
                    {

                        for (int kidsIndex = 0; kidsIndex < outputKids.Length; kidsIndex++)
                        {
                            MergeField(outputKids[kidsIndex] as PdfCosDictionary, outputDictKids);

                        }




                    }
                    else if (outputKids == null && outputDictKids == null)
                    {
                        // Neither field has children: both are passed to GenerateWidgetAnnotation
                        // and then read for Kids, which requires that call to give each field a
                        // Kids array. Then the input's children are added to the output's.
                        PdfCosDictionary widgetFieldContainer = PdfAcroForm.GenerateWidgetAnnotation(outputField);

                        UpdatePagesAnnots(outputField);



                        PdfCosDictionary widgetKidsContainer = PdfAcroForm.GenerateWidgetAnnotation(inputField);

                        UpdatePagesAnnots(inputField);

                        outputKids = inputField[PdfNames.Kids] as PdfCosArray;
                        outputDictKids = outputField[PdfNames.Kids] as PdfCosArray;

                        outputDictKids.AddRange(outputKids);

                    }
                    else if (outputKids == null && outputDictKids != null)
                    {
                        // Only the output field has children: the input is given a widget kid the
                        // same way, and its kids are appended to the output's.
                        PdfCosDictionary widget = PdfAcroForm.GenerateWidgetAnnotation(inputField);

                        UpdatePagesAnnots(inputField);

                        outputKids = inputField[PdfNames.Kids] as PdfCosArray;

                        outputDictKids.AddRange(outputKids);


                    }
                    else
                    {
                        // Only the input field has children: the output field is given a widget
                        // kid, and the input's existing kids are appended to it.
                        PdfCosDictionary widgetFieldContainer = PdfAcroForm.GenerateWidgetAnnotation(outputField);

                        UpdatePagesAnnots(outputField);


                        outputDictKids = outputField[PdfNames.Kids] as PdfCosArray;

                        outputDictKids.AddRange(outputKids);


                    }



                    // After a match, the input field itself is not added to the array; only its
                    // children are.
                    fieldAdded = true;
                    break;
                }



            }

            // No entry with the same name was found, so the input field is added as a new entry.
            if (fieldAdded == false)
            {

                outputFields.Add(inputField);
            }

        }


        /// <summary>
        /// Points a page's annotation list at a field's first kid in place of the field, after the
        /// field has been given a Kids array.
        /// </summary>
        private void UpdatePagesAnnots(PdfCosDictionary widgetContainer)
        {
            PdfCosArray kids = widgetContainer[PdfNames.Kids] as PdfCosArray;

            // Requires a non-empty Kids array; the first kid is the one that replaces the field in
            // Annots.
            PdfCosDictionary kid = kids[0] as PdfCosDictionary;




            // The page comes from the kid's P entry; without one, no annotation list is changed.
            PdfCosDictionary widgetPage = kid[PdfNames.P] as PdfCosDictionary;

            if (widgetPage != null)
            {
                PdfCosArray annots = widgetPage[PdfNames.Annots] as PdfCosArray;
                // A missing Annots array is created empty; the loop below then finds no match, so
                // the new array stays empty.
                if (annots == null)
                {
                    annots = new PdfCosArray();
                    widgetPage[PdfNames.Annots] = annots;
                }
                // Only the first entry equal to the field's dictionary is replaced.
                for (int annotIndex = 0; annotIndex < annots.Length; annotIndex++)
                {
                     
                    if (annots[annotIndex] == widgetContainer)
                    {
                        annots[annotIndex] = kid;
                        break;
                    }

                }

                
            }


        }


    }

}
