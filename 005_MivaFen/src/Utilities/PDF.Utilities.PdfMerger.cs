/*
 * Combines several PDF documents into one. The first appended file becomes the base, and each
 * later file's page tree, outlines, optional content properties, name trees and form fields are
 * grafted onto it. The first AppendFile call places the base's page root under a new Pages node,
 * and each later call adds the incoming page root as another kid and adds its page count. Dests,
 * JavaScript and EmbeddedFiles name trees from every file collect in three merger-owned trees,
 * which Save flattens, balances and stores in the catalog Names entry before the base file writes
 * itself out. Save and the DocumentInformation setter rely on at least one file having been
 * appended.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Represents class that can be used to merge several PDF files or PDF
	/// streams into a single PDF file or output stream
	/// </summary>
	public class PdfMerger
	{
		// base file
		PdfFile _file;

		// document globals (to be written as tail of PDF)
		PdfNameTreeNode _destNodes = new PdfNameTreeNode(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// Collects the JavaScript name trees of every appended file; like the Dests collector
		/// above, it starts as an empty Names array and BuildFile writes it out only when it is
		/// non-empty.
		/// </summary>
		PdfNameTreeNode _jsNodes = new PdfNameTreeNode(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// Collects the EmbeddedFiles name trees in the same way.
		/// </summary>
		PdfNameTreeNode _emNodes = new PdfNameTreeNode(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		/// <summary>
		/// Held apart from _file so that metadata set before the first AppendFile can still be
		/// applied when the base file arrives.
		/// </summary>
		PdfDocumentInformation metaData = null; // provides metadata for file

		/// <summary>
		/// Initializes a new instance of PdfMerger class.
		/// </summary>
		public PdfMerger()
		{
		}

		/// <summary>
		/// Gets or sets a value that contains metadata of file.
		/// </summary>
		public PdfDocumentInformation DocumentInformation
		{
			get
			{
				return metaData;
			}
			set
			{
				metaData = value;
				// With no base file yet, the value only stays in metaData, and AppendFile applies
				// it when the first file comes in.
				if (_file == null)
				{
					return;
				}
				if (metaData != null)
				{
					_file.Metadata = metaData.MetadataStream;
				}
				else
				{
					// Both the file's Metadata and the catalog Metadata entry are cleared, so
					// setting null also drops the entry the base file brought with it.
					_file.Metadata = null;
					_file.TrailerCatalog[PdfNames.Metadata] = null;
				}
			}
		}

		/// <summary>
		/// Saves merged files at the specific path.
		/// </summary>
		/// <param name="fileName">File path</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			using (FileStream fs = File.Create(fileName))
			{
				Save(fs, securityHandler, enableObjectCompression);
				fs.Flush();
			}
		}

		/// <summary>
		/// Appends a new PDF file to the PDF file that will be generated.
		/// </summary>
		/// <param name="fileName">File name</param>
		public void AppendFile(string fileName, string password = null)
		{
			using (FileStream fs = File.OpenRead(fileName))
			{
				AppendFile(fs, password);
			}
		}

		/// <summary>
		/// Merges files into specific output file.
		/// </summary>
		/// <param name="outputFile">Output PDF file name. The file will be created.</param>
		/// <param name="inputFiles">PDF file names.</param>
		public static void MergeFiles(string outputFile, params string[] inputFiles)
		{
			// A null or empty list throws before any output file is created, because Save is only
			// reached afterward.
			if (inputFiles == null || inputFiles.Length == 0)
			{
				throw new ArgumentException(ErrorMessages.IncorrectPdfMergerInputFile);
			}

			PdfMerger pdfMerger = new PdfMerger();

			for (int i = 0; i < inputFiles.Length; i++)
			{
				// Files are appended in argument order; the first becomes the base, whose catalog
				// values win wherever the merge keeps existing entries.
				pdfMerger.AppendFile(inputFiles[i], null);
			}

			pdfMerger.Save(outputFile);
		}

		/// <summary>
		/// Merges files into specific output stream.
		/// </summary>
		/// <param name="output">Output stream.</param>
		/// <param name="input">Input stream.</param>
		public static void MergeFiles(Stream output, params Stream[] input)
		{
			// As with the file-name overload, an empty or null set throws before the output stream
			// is written.
			if (input == null || input.Length == 0)
			{
				throw new ArgumentException(ErrorMessages.IncorrectPdfMergerInputFile);
			}

			PdfMerger pdfMerger = new PdfMerger();

			for (int i = 0; i < input.Length; i++)
			{
				pdfMerger.AppendFile(input[i], null);
			}

			pdfMerger.Save(output);
		}

		/// <summary>
		/// Saves merged files at a specific stream.
		/// </summary>
		/// <param name="output">Output stream</param>
		public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// The random generator comes from the base file, so this line needs at least one
			// appended file; its next value is the last argument of the base file's Save.
			Random random = _file.CreateRandomGenerator();
			// Sixteen bytes from a cryptographic generator are passed as both identifier arguments
			// of the base file's Save and as the security handler's FileId, so all of them carry
			// the same bytes.
			byte[] keys = new byte[16];

			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(keys);
			}

			// The names dictionary is built here rather than in AppendFile, so the collectors are
			// flattened and balanced once, after every file has been added.
			PdfCosDictionary delayedCosObjects = BuildFile();

			// If no Dests, JavaScript or EmbeddedFiles were collected, the catalog Names entry
			// keeps whatever the base file had.
			if (delayedCosObjects.InternalDictionary.Count > 0)
			{
				_file.TrailerCatalog[PdfNames.Names] = delayedCosObjects;
			}

			// FileId is assigned before Initialize is called, and it holds the same bytes that are
			// passed to the file's Save.
			if (securityHandler != null)
			{
				securityHandler.FileId = keys;
				securityHandler.Initialize();
			}

			_file.Save(output, keys, keys, securityHandler, enableObjectCompression, random.Next());
		}

		/// <summary>
		/// Appends a new PDF file to the PDF file that will be generated.
		/// </summary>
		/// <param name="input">PDF file stream</param>
		public void AppendFile(Stream input, string password = null)
		{
			// The optional password is passed to PdfFileEx together with the stream; null is
			// allowed.
			PdfFileEx pdfFile = new PdfFileEx(input, password);

			AppendFile(pdfFile);
		}

		/// <summary>
		/// Appends a new PDF file to the PDF file that will be generated.
		/// </summary>
		/// <param name="pdfFile">PDF file</param>
		public void AppendFile(PdfFileEx pdfFile)
		{
			// The first appended file becomes the object that later files are merged into and that
			// Save writes; its own objects are changed in place.
			if (_file == null)
			{
				_file = pdfFile;

				if (metaData != null)
				{
					// Applies metadata that was set before any file was appended.
					_file.Metadata = metaData.MetadataStream;
				}

				// handle pages structure
				PdfCosDictionary srcPages = _file.TrailerCatalog[PdfNames.Pages] as PdfCosDictionary;

				// A new Pages node is placed above the base file's page root, so each later file's
				// page root can sit beside it as a sibling kid. Example: a base with 3 pages gives
				// a new root with Count 3 and Kids holding the old root.
				PdfCosDictionaryContainer pages = new PdfCosDictionaryContainer();

				pages[PdfNames.Type] = PdfNames.Pages;
				pages[PdfNames.Count] = new PdfCosNumber(srcPages.GetKeyValueAsInt(PdfNames.Count, 0));

				PdfCosArray kids = new PdfCosArray();

				kids.Add(srcPages);

				pages[PdfNames.Kids] = kids;

				// Gives the base file's leaf pages the same save/restore and clipping streams that
				// later files receive in FixTopLevelOutline.
				BuildPage(srcPages, null, null);

				// set root parent node
				srcPages[PdfNames.Parent] = pages;
				// The old root's Parent already points to the new node when the catalog is
				// repointed, so the tree is linked in both directions.
				_file.TrailerCatalog[PdfNames.Pages] = pages;

				// document globals

				PdfCosDictionary names = _file.TrailerCatalog[PdfNames.Names] as PdfCosDictionary;

				// The base file's name trees are collected the same way as those of later files;
				// MergeNameTree skips a missing Names dictionary.
				MergeNameTree(_destNodes, names, PdfNames.Dests);
				MergeNameTree(_jsNodes, names, PdfNames.JavaScript);
				MergeNameTree(_emNodes, names, PdfNames.EmbeddedFiles);
			}
			else
			{
				// append pages
				FixTopLevelOutline(_file, pdfFile);

				// merge outlines
				ReplaceTopLevelOutline(_file, pdfFile);

				// merge OCProperties node
				MergeOCProperties(_file, pdfFile);

				// document globals
				PdfCosDictionary names = pdfFile.TrailerCatalog[PdfNames.Names] as PdfCosDictionary;

				// Name trees of each later file go into the same three collectors, after
				// MergeNameTree has merged same-valued entries within that file's tree.
				MergeNameTree(_destNodes, names, PdfNames.Dests);
				MergeNameTree(_jsNodes, names, PdfNames.JavaScript);
				MergeNameTree(_emNodes, names, PdfNames.EmbeddedFiles);

				// merge acroform node
				MergeAcroForm(_file, pdfFile);
			}
		}

		#region private methods

		/// <summary>
		/// Grafts the incoming file's page tree onto the output: the incoming root becomes another
		/// kid of the output root and the counts add up. Example: output Count 5 plus incoming
		/// Count 2 gives Count 7, and PageTree.TotalPages becomes 7. It relies on the output root
		/// having a Kids array, which the first AppendFile creates.
		/// </summary>
		private void FixTopLevelOutline(PdfFile outputFile, PdfFile inFile)
		{
			PdfCosDictionary outPages = outputFile.TrailerCatalog[PdfNames.Pages] as PdfCosDictionary;
			PdfCosDictionary inPages = inFile.TrailerCatalog[PdfNames.Pages] as PdfCosDictionary;

			// The incoming leaves are wrapped and clipped before they join the output tree.
			BuildPage(inPages, null, null);

			int outCount = outPages.GetKeyValueAsInt(PdfNames.Count, 0);
			int inCount = inPages.GetKeyValueAsInt(PdfNames.Count, 0);

			outCount += inCount;

			// fix count
			outPages[PdfNames.Count] = new PdfCosNumber(outCount);
			// Keeps PageTree.TotalPages equal to the root Count written just above.
			outputFile.PageTree.TotalPages = outCount;

			// fix kids
			(outPages[PdfNames.Kids] as PdfCosArray).Add(inPages);

			// fix parent
			inPages[PdfNames.Parent] = outPages;
		}

		/// <summary>
		/// Walks a page tree depth first and carries MediaBox and CropBox downward, so a leaf
		/// without its own box uses the nearest ancestor's. A node with a Kids array counts as
		/// intermediate; any other node is treated as a leaf page and passed to SplitBookmark. A
		/// null node, or a kid that is not a dictionary, is skipped.
		/// </summary>
		internal static void BuildPage(PdfCosDictionary node, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			if (node == null)
			{
				return;
			}

			// A node's own box replaces the inherited one only for that node and its descendants,
			// because the parameters are local to each call.
			if (node[PdfNames.MediaBox] != null)
			{
				mediaBox = node[PdfNames.MediaBox] as PdfCosArray;
			}

			if (node[PdfNames.CropBox] != null)
			{
				cropBox = node[PdfNames.CropBox] as PdfCosArray;
			}

			PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					BuildPage(kids[i] as PdfCosDictionary, mediaBox, cropBox);
				}
			}
			else
			{
				SplitBookmark(node, mediaBox, cropBox);
			}
		}

		/// <summary>
		/// Wraps a leaf page's content: a stream holding q is inserted first, and a stream holding
		/// Q followed by a clipping rectangle is appended last, so the page's own streams sit
		/// between them. Contents given as a single stream is first turned into a one-element
		/// array, and a page with no contents gets an empty array that still receives both streams.
		/// </summary>
		internal static void SplitBookmark(PdfCosDictionary node, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			// append mediabox cliping
			PdfCosArray contents = node[PdfNames.Contents] as PdfCosArray;

			if (contents == null)
			{
				contents = new PdfCosArray();

				PdfCosStream stream = node[PdfNames.Contents] as PdfCosStream;

				if(stream != null)
				{
					contents.Add(stream);
				}

				node[PdfNames.Contents] = contents;
			}

			PdfCosStream setupStream = new PdfCosStream();

			setupStream.InternalStream = new PdfBlockStream();

			setupStream.InternalStream.AppendAsciiString("q" + '\n');

			// insert
			contents.Insert(0, setupStream);

			PdfCosStream cleanupStream = new PdfCosStream();

			cleanupStream.InternalStream = new PdfBlockStream();

			cleanupStream.InternalStream.AppendAsciiString("Q" + '\n');

			// CropBox is preferred; MediaBox is used only when neither the page nor its ancestors
			// had a crop box.
			PdfStandardRectangle rect = new PdfStandardRectangle(cropBox == null ? mediaBox : cropBox);

			cleanupStream.AppendClippingRectangle(rect);

			// append
			contents.Add(cleanupStream);
		}

		/// <summary>
		/// Splices the second file's top-level outline items after the last item of the first
		/// file's outline root. The first parameter is the file being built and the second is the
		/// file being appended.
		/// </summary>
		private void ReplaceTopLevelOutline(PdfFile inputFile, PdfFile outputFile)
		{
			PdfCosDictionary outRoot = inputFile.TrailerCatalog[PdfNames.Outlines] as PdfCosDictionary;
			PdfCosDictionary inRoot = outputFile.TrailerCatalog[PdfNames.Outlines] as PdfCosDictionary;

			// With no outline in the output, the appended file's outline entry is taken as it is,
			// even when it is null.
			if (outRoot == null)
			{
				inputFile.TrailerCatalog[PdfNames.Outlines] = inRoot;

				return;
			}

			if (inRoot != null)
			{
				PdfCosDictionary outLastItem = outRoot[PdfNames.Last] as PdfCosDictionary;
				// An output outline with no Last item is replaced by the incoming outline rather
				// than spliced onto.
				if (outLastItem == null)
				{
					inputFile.TrailerCatalog[PdfNames.Outlines] = inRoot;

					return;
				}
				PdfCosDictionary inFirstItem = inRoot[PdfNames.First] as PdfCosDictionary;
				if (inFirstItem != null)
				{
					// Counts add: for example, output Count 4 and incoming Count 3 give 7.
					int outCount = outRoot.GetKeyValueAsInt(PdfNames.Count, 0);
					int inCount = inRoot.GetKeyValueAsInt(PdfNames.Count, 0);

					outCount += inCount;

					outRoot[PdfNames.Count] = new PdfCosNumber(outCount);

					outLastItem[PdfNames.Next] = inFirstItem;
					inFirstItem[PdfNames.Prev] = outLastItem;

					outRoot[PdfNames.Last] = inRoot[PdfNames.Last];

					// Every incoming top-level item is re-parented to the output root by following
					// the Next chain from the first incoming item.
					while (inFirstItem != null)
					{
						inFirstItem[PdfNames.Parent] = outRoot;
						inFirstItem = inFirstItem[PdfNames.Next] as PdfCosDictionary;
					}
				}
			}
		}

		/// <summary>
		/// Merges the appended file's OCProperties into the output's. Here inOCP belongs to the
		/// output file and outOCP to the appended file. If the output has none, it adopts the
		/// incoming dictionary whole; otherwise the OCGs arrays are concatenated, D is merged entry
		/// by entry, and the Configs arrays are concatenated.
		/// </summary>
		private void MergeOCProperties(PdfFile outputFile, PdfFile inFile)
		{
			// 'OCProperties' dictionary may contain the 'OCGs', 'D' and 'Configs' entries,
			// each of them is merged into the output file.

			PdfCosDictionary inOCP = outputFile.TrailerCatalog[PdfNames.OCProperties] as PdfCosDictionary;
			PdfCosDictionary outOCP = inFile.TrailerCatalog[PdfNames.OCProperties] as PdfCosDictionary;

			if (outOCP != null)
			{
				if (inOCP == null)
				{
					outputFile.TrailerCatalog[PdfNames.OCProperties] = outOCP;

					return;
				}

				// OCGs
				PdfCosArray inArrayOCG = inOCP[PdfNames.OCGs] as PdfCosArray;
				PdfCosArray outArayOCG = outOCP[PdfNames.OCGs] as PdfCosArray;

				if (outArayOCG != null)
				{
					if (inArrayOCG == null)
					{
						inOCP[PdfNames.OCGs] = outArayOCG;
					}
					else
					{
						// Items are appended without removing duplicates.
						inArrayOCG.AddRange(outArayOCG);
					}
				}

				//  Default optional content configuration dictionary
				PdfCosDictionary inConfigD = inOCP[PdfNames.D] as PdfCosDictionary;
				PdfCosDictionary outConfigD = outOCP[PdfNames.D] as PdfCosDictionary;

				if (outConfigD != null)
				{
					if (inConfigD == null)
					{
						inOCP[PdfNames.D] = outConfigD;
					}
					else
					{
						// merge: Name, Creator, BaseState, ON, OFF, Intent, AS, Order, ListMode, RBGroups, Locked
						MergeOptionalContentConfigurationDictionary(inConfigD, outConfigD);
					}
				}

				//  Array of alternate optional content configuration dictionaries
				PdfCosArray inConfig = inOCP[PdfNames.Configs] as PdfCosArray;
				PdfCosArray outConfig = outOCP[PdfNames.Configs] as PdfCosArray;

				if (outConfig != null)
				{
					if (inConfig == null)
					{
						inOCP[PdfNames.Configs] = outConfig;
						return;
					}

					inConfig.AddRange(outConfig);
				}
			}
		}

		/// <summary>
		/// Merges the incoming default configuration into the output's: the Name, Creator,
		/// BaseState, Intent and ListMode entries keep the output's value and only fill gaps, while
		/// the array entries are concatenated with the incoming items after the existing ones.
		/// </summary>
		private void MergeOptionalContentConfigurationDictionary(PdfCosDictionary inOCCD, PdfCosDictionary outOCCD)
		{
			DefendProperty(inOCCD, outOCCD, PdfNames.Name);

			DefendProperty(inOCCD, outOCCD, PdfNames.Creator);

			DefendProperty(inOCCD, outOCCD, PdfNames.BaseState);

			// ON and OFF
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.ON);
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.OFF);

			// Intent
			DefendProperty(inOCCD, outOCCD, PdfNames.Intent);

			// AS and Order
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.AS);
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.Order);

			// ListMode will be defended
			DefendProperty(inOCCD, outOCCD, PdfNames.ListMode);

			// RBGroups and Locked will be merged
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.RBGroups);
			MergeOCGNodes(inOCCD, outOCCD, PdfNames.Locked);
		}

		/// <summary>
		/// Copies a property from the second dictionary only when the first lacks it, so the first
		/// dictionary's value always wins.
		/// </summary>
		private void DefendProperty(PdfCosDictionary inNode, PdfCosDictionary outNode, PdfCosName propertyName)
		{
			PdfCosObject inProperty = inNode[propertyName];
			PdfCosObject outProperty = outNode[propertyName];

			if (outProperty != null)
			{
				if (inProperty == null)
				{
					inNode[propertyName] = outProperty;

				}
			}
		}

		/// <summary>
		/// Concatenates the arrays stored under the key. If the first dictionary has no array
		/// there, the second's array object itself is assigned; otherwise its items are appended. A
		/// value that is not an array counts as absent on either side.
		/// </summary>
		private void MergeOCGNodes(PdfCosDictionary inNode, PdfCosDictionary outNode, PdfCosName propertyName)
		{
			PdfCosArray inProperty = inNode[propertyName] as PdfCosArray;
			PdfCosArray outProperty = outNode[propertyName] as PdfCosArray;

			if (outProperty != null)
			{
				if (inProperty == null)
				{
					inNode[propertyName] = outProperty;

				}
				else
				{
					inProperty.AddRange(outProperty);
				}
			}
		}

		/// <summary>
		/// Wraps the name-tree dictionary found under the key of a Names dictionary, merges its
		/// same-valued entries, and adds it to the collector. A null Names dictionary or a missing
		/// key contributes nothing.
		/// </summary>
		private void MergeNameTree(PdfNameTreeNode treeContainer, PdfCosDictionary delayedCosObjects, PdfCosName objectekTypeKey)
		{
			if (delayedCosObjects != null)
			{
				PdfCosDictionary dest = delayedCosObjects[objectekTypeKey] as PdfCosDictionary;

				if (dest != null)
				{
					PdfNameTreeNode destNodes = new PdfNameTreeNode(dest);

					destNodes.MergeWithSameValues();

					treeContainer.Add(destNodes);
				}
			}
		}

		/// <summary>
		/// Builds the Names dictionary used by Save: each non-empty collector is flattened and
		/// balanced with the argument 32, and its root container is then stored under its key.
		/// </summary>
		private PdfCosDictionary BuildFile()
		{
			// build names dictionary

			PdfCosDictionary cos = new PdfCosDictionary();

			// _destNodes
			if (!_destNodes.IsEmpty())
			{
				_destNodes.Flatten();
				_destNodes.Balance(32);

				// container = root node container which will be converted into cos dictionary

				cos[PdfNames.Dests] = _destNodes.NodeContainer;
			}

			// JS
			if (!_jsNodes.IsEmpty())
			{
				_jsNodes.Flatten();
				_jsNodes.Balance(32);

				// container = root node container which will be converted into cos dictionary

				cos[PdfNames.JavaScript] = _jsNodes.NodeContainer;
			}

			// EmbeddedFiles
			if (!_emNodes.IsEmpty())
			{
				_emNodes.Flatten();
				_emNodes.Balance(32);

				// container = root node container which will be converted into cos dictionary

				cos[PdfNames.EmbeddedFiles] = _emNodes.NodeContainer;
			}

			return cos;
		}

		#region acroform merging

		/// <summary>
		/// Merges AcroForm data. An output without an AcroForm adopts the incoming one whole;
		/// otherwise each incoming root field is folded into the output's Fields array by
		/// ExtractField, and the incoming file's other AcroForm entries are not copied.
		/// </summary>
		private void MergeAcroForm(PdfFile outputFile, PdfFile inFile)
		{
			// AcroForm dictionary
			PdfCosDictionary inAcroForm = outputFile.TrailerCatalog[PdfNames.AcroForm] as PdfCosDictionary;
			PdfCosDictionary outAcroForm = inFile.TrailerCatalog[PdfNames.AcroForm] as PdfCosDictionary;

			if (outAcroForm != null)
			{
				if (inAcroForm == null)
				{
					outputFile.TrailerCatalog[PdfNames.AcroForm] = outAcroForm;
				}
				else
				{
					// (Optional) An array of references to the document’s root fields (those with no ancestors
					// in the field hierarchy). While not required, this entry facilitates navigation through the
					// interactive form (also called an AcroForm) in a viewer application or in interactive debugging
					// (for example, to print all the field names)

					// NOTE: merging only root fields and assume that all kids are merging correctly.
					// In the most cases the file has only 1 root filed node with theirs kids. This node
					// can be widget (in some reasons)
					PdfCosArray inputFields = inAcroForm[PdfNames.Fields] as PdfCosArray;

					if (inputFields == null)
					{
						// An output form without Fields gets an empty array, so incoming fields
						// have somewhere to go.
						inputFields = new PdfCosArray();

						inAcroForm[PdfNames.Fields] = inputFields;
					}

					// Fields
					PdfCosArray outputFields = outAcroForm[PdfNames.Fields] as PdfCosArray;

					if (outputFields != null)
					{
						if (outputFields.Length > 0)
						{
							for (int i = 0; i < outputFields.Length; i++)
							{
								ExtractField(outputFields[i] as PdfCosDictionary, inputFields);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds a field to a list of sibling fields and merges it by its T name. Unnamed fields,
		/// and named ones with no sibling of the same name, are appended. On a match with the first
		/// same-named sibling, kids are merged recursively when both fields have Kids; otherwise
		/// the side or sides without kids are passed through GetFixedFieldDictionary and
		/// RemoveWidget first, and the incoming kids are then added to the existing field's Kids.
		/// </summary>
		private void ExtractField(PdfCosDictionary currentField, PdfCosArray rootFields)
		{
			if (currentField == null)
			{
				return;
			}

			string fieldName = currentField.GetKeyValueAsString(PdfNames.T, "");

			if (fieldName == "")
			{
				// add unnamed or directly linked to page
				rootFields.Add(currentField);
				return;
			}

			bool mergeComplete = false;

			for (int i = 0; i < rootFields.Length; i++)
			{
				PdfCosDictionary expectedRootDictionary = rootFields[i] as PdfCosDictionary;

				// Names are compared with exact, case-sensitive string equality, and only the
				// first matching sibling is used.
				if (expectedRootDictionary.GetKeyValueAsString(PdfNames.T, "") == fieldName)
				{
					// merging
					PdfCosArray inputKids = currentField[PdfNames.Kids] as PdfCosArray;
					PdfCosArray currentRootKids = expectedRootDictionary[PdfNames.Kids] as PdfCosArray;

					if (inputKids != null && currentRootKids != null)
					{
						for (int j = 0; j < inputKids.Length; j++)
						{
							ExtractField(inputKids[j] as PdfCosDictionary, currentRootKids);
						}
					}
					else if (inputKids == null && currentRootKids == null)
					{
						// Neither field has kids. Both go through GetFixedFieldDictionary and
						// RemoveWidget, and Kids is read again afterward because this code expects
						// those calls to have given each field a Kids array.
						PdfCosDictionary updated = PdfAcroFormFieldFactory.GetFixedFieldDictionary(expectedRootDictionary);

						RemoveWidget(expectedRootDictionary);

						PdfCosDictionary updatedKid = PdfAcroFormFieldFactory.GetFixedFieldDictionary(currentField);

						RemoveWidget(currentField);

						inputKids = currentField[PdfNames.Kids] as PdfCosArray;
						currentRootKids = expectedRootDictionary[PdfNames.Kids] as PdfCosArray;

						currentRootKids.AddRange(inputKids);
					}
					else if (inputKids == null && currentRootKids != null)
					{
						// Only the incoming field lacks kids, so only it is reshaped before its
						// kids join the existing ones.
						PdfCosDictionary updated = PdfAcroFormFieldFactory.GetFixedFieldDictionary(currentField);

						RemoveWidget(currentField);

						inputKids = currentField[PdfNames.Kids] as PdfCosArray;

						currentRootKids.AddRange(inputKids);
					}
					else
					{
						// Only the existing field lacks kids, so it is reshaped and then receives
						// the incoming kids.
						PdfCosDictionary updatedCurrentRoot = PdfAcroFormFieldFactory.GetFixedFieldDictionary(expectedRootDictionary);

						RemoveWidget(expectedRootDictionary);

						currentRootKids = expectedRootDictionary[PdfNames.Kids] as PdfCosArray;

						currentRootKids.AddRange(inputKids);
					}

					mergeComplete = true;

					break;
				}
			}

			if (!mergeComplete)
			{
				rootFields.Add(currentField);
			}
		}


		/// <summary>
		/// Takes the field's first kid and, through that kid's P page dictionary, replaces the
		/// page's Annots entry that equals the field itself with the kid. A kid without P leaves
		/// the annotations as they are. A page without Annots gets an empty array, so nothing is
		/// replaced on it.
		/// </summary>
		private void RemoveWidget(PdfCosDictionary fieldDictionary)
		{
			// widget
			PdfCosArray kids = fieldDictionary[PdfNames.Kids] as PdfCosArray;

			PdfCosDictionary possibleWidget = kids[0] as PdfCosDictionary;

			PdfCosDictionary pd = possibleWidget[PdfNames.P] as PdfCosDictionary;

			if (pd != null)
			{
				PdfCosArray pdAnnots = pd[PdfNames.Annots] as PdfCosArray;

				if (pdAnnots == null)
				{
					pdAnnots = new PdfCosArray();
					pd[PdfNames.Annots] = pdAnnots;
				}

				// Only the first matching entry is replaced.
				for (int i = 0; i < pdAnnots.Length; i++)
				{
					if (pdAnnots[i] == fieldDictionary)
					{
						pdAnnots[i] = possibleWidget;

						break;
					}
				}
			}
		}

		#endregion
		#endregion
	}
}
