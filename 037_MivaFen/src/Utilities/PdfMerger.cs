using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Resources;
using MivaFen.Wpf;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Provides functionality to merge multiple PDF documents.
	/// </summary>
	public class PdfMerger
	{
		#region Fields

		private PdfFile mainFile;
		private ClientToken destsTree;
		private ClientToken javaScriptTree;
		private ClientToken embeddedFilesTree;

		private PdfDocumentInformation documentInformation;

		#endregion

		/// <summary>
		/// Initializes new instance of PdfMerger class.
		/// </summary>
		public PdfMerger()
		{
			destsTree = new ClientToken(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));
			javaScriptTree = new ClientToken(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));
			embeddedFilesTree = new ClientToken(new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }));
		}

		/// <summary>
		/// Gets or sets the document info that will be saved in merged PDF document.
		/// </summary>
		public PdfDocumentInformation DocumentInformation
		{
			get { return documentInformation; }
			set
			{
				documentInformation = value;
				
				if (mainFile == null)
				{
					return;
				}

				if (documentInformation != null)
				{
					// The setter writes through to the first appended file. A value set before
					// that is applied when the first file is appended.
					mainFile.ToggleAspect = documentInformation.BatchBuildMethod;
				}
				else
				{
					mainFile.ToggleAspect = null;
					// When document information is cleared, the Metadata entry is also removed, so
					// the first file's metadata is not copied into the output.
					mainFile.SaveQueue[PdfNames.Metadata] = null; //do not copy metadata
				}
			}
		}

		/// <summary>
		/// Saves the PDF document to the specified file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="securityHandler">The PDF security handler.</param>
		/// <param name="enableObjectCompression">Indicates whether the object compression will be enabled.</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// File.Create overwrites an existing file at this path.
			using (var fileStream = File.Create(fileName))
			{
				Save(fileStream, securityHandler, enableObjectCompression);
				fileStream.Flush();
			}
		}

		/// <summary>
		/// Appends specified file as input of merge.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="password">The file password.</param>
		public void AppendFile(string fileName, string password = null)
		{
			using (var fileStream = File.OpenRead(fileName))
			{
				AppendFile(fileStream, password);
			}
		}

		/// <summary>
		/// Merges the specified files.
		/// </summary>
		/// <param name="outputFile">The output file.</param>
		/// <param name="inputFiles">The input files.</param>
		public static void MergeFiles(string outputFile, params string[] inputFiles)
		{
            // An empty or null input list is rejected because there would be no first file to
            // serve as the output base.
            if (inputFiles == null || inputFiles.Length == 0)
            {
            	throw new ArgumentException();
            }

			var pdfMerger = new PdfMerger();

			for (int i = 0; i < inputFiles.Length; i++)
			{
				pdfMerger.AppendFile(inputFiles[i]);
			}

			pdfMerger.Save(outputFile);
		}

		/// <summary>
		/// Merges the files in input streams.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="input">The input streams.</param>
		public static void MergeFiles(Stream output, params Stream[] input)
		{
            if (input == null || input.Length == 0)
            {
            	throw new ArgumentException();
            }

			var pdfMerger = new PdfMerger();

			for (int i = 0; i < input.Length; i++)
			{
				pdfMerger.AppendFile(input[i]);
			}

			pdfMerger.Save(output);
		}

		/// <summary>
		/// Saves the merged PDF document to the specified stream.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="securityHandler">The security handler.</param>
		/// <param name="enableObjectCompression">Indicates whether the object compression will be enabled.</param>
		public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// The same 16 random bytes are passed as both parts of the document ID and given to
			// the security handler. This ties encryption to the ID written in this output.
			Random random = mainFile.EnableContext();
			byte[] documentID = new byte[16];
			random.NextBytes(documentID);

			var pdfCosDictionary = BuildNamesDictionary();

			// A Names entry is only written when at least one of the three trees has content, so
			// an output with no names gets no empty dictionary.
			if (pdfCosDictionary.CloseFunction.Count != 0)
			{
				mainFile.SaveQueue[PdfNames.Names] = pdfCosDictionary;
			}

			if (securityHandler != null)
			{
				securityHandler.ListActivator = documentID;
				securityHandler.UncheckDirectory();
			}

			mainFile.ResolveSolution(output, documentID, documentID, securityHandler, enableObjectCompression, random.Next());
		}

		/// <summary>
		/// Appends PDF file in the specified input source as input of merge.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="password">The password.</param>
		public void AppendFile(Stream input, string password = null)
		{
			var pdfFile = new PdfFileEx(input, password);
			AppendFile(pdfFile);
		}

		/// <summary>
		/// Appends PDF file as input of merge.
		/// </summary>
		/// <param name="pdfFile">The PDF file.</param>
		public void AppendFile(PdfFileEx pdfFile)
		{
			if (mainFile == null)
			{
				// The first file becomes the output document. Every later file is merged into it,
				// so the first file's catalog entries, such as Outlines, AcroForm and
				// OCProperties, are the base the others are added to.
				mainFile = pdfFile;

				if (documentInformation != null)
				{
					mainFile.ToggleAspect = documentInformation.BatchBuildMethod;
				}

				var rootPages = mainFile.SaveQueue[PdfNames.Pages] as PdfCosDictionary;

				// A new root Pages node is created with the first file's own root as its only kid.
				// Later files are then added as sibling kids, and each file's subtree keeps its
				// original structure.
				var pages = new PdfCosDictionaryContainer();
				pages[PdfNames.Type] = PdfNames.Pages;
				// The new root starts with the first file's page count, taken as 0 when Count is
				// absent.
				pages[PdfNames.Count] = new PdfCosNumber(rootPages.AddQueue(PdfNames.Count, 0)); //total number of pages
				var kids = new PdfCosArray();
				kids.Add(rootPages);
				pages[PdfNames.Kids] = kids;

				SelectActivator(rootPages, null, null);

				// Re-parenting is required so the old root is no longer a top-level node once it
				// hangs under the new root.
				rootPages[PdfNames.Parent] = pages;

				mainFile.SaveQueue[PdfNames.Pages] = pages;

				var names = mainFile.SaveQueue[PdfNames.Names] as PdfCosDictionary;
				MergeNameTree(destsTree, names, PdfNames.Dests);
				MergeNameTree(javaScriptTree, names, PdfNames.JavaScript);
				MergeNameTree(embeddedFilesTree, names, PdfNames.EmbeddedFiles);
			}
			else
			{
				MergePageTrees(mainFile, pdfFile);
				MergeOutlines(mainFile, pdfFile);
				MergeOptionalContent(mainFile, pdfFile);

				// Name-tree entries from the second file onward are taken from that file. They are
				// gathered into the shared trees and only written to the catalog at save time.
				var names = pdfFile.SaveQueue[PdfNames.Names] as PdfCosDictionary;
				MergeNameTree(destsTree, names, PdfNames.Dests);
				MergeNameTree(javaScriptTree, names, PdfNames.JavaScript);
				MergeNameTree(embeddedFilesTree, names, PdfNames.EmbeddedFiles);
				MergeAcroForms(mainFile, pdfFile);
			}
		}

		private void MergePageTrees(PdfFile pdfFile, PdfFile newFile)
		{
			//combine page trees

			var mainPages = pdfFile.SaveQueue[PdfNames.Pages] as PdfCosDictionary;
			var newPages = newFile.SaveQueue[PdfNames.Pages] as PdfCosDictionary;
			// The incoming tree is wrapped before it is grafted under the main root. Its leaves
			// then keep their own MediaBox and CropBox even when those were inherited from an
			// ancestor in the source file.
			SelectActivator(newPages, null, null);

			// The combined count is the sum of both trees' Count entries, with a missing Count
			// read as 0. For example, 5 pages plus 3 pages gives 8. It is stored both on the root
			// node and on pdfFile.CopyDevice.DeleteDialog, so the two must be updated together.
			int count = mainPages.AddQueue(PdfNames.Count, 0) + newPages.AddQueue(PdfNames.Count, 0);
			mainPages[PdfNames.Count] = new PdfCosNumber(count);
			pdfFile.CopyDevice.DeleteDialog = count; //new page count

			PdfCosArray mainKids = mainPages[PdfNames.Kids] as PdfCosArray;
			mainKids.Add(newPages);
			newPages[PdfNames.Parent] = mainPages;
		}

		/// <summary>
		/// Walks a page tree depth first. It carries the nearest MediaBox and CropBox down from
		/// ancestors, so a leaf without its own box uses the one it inherited. A node with a Kids
		/// array is treated as an intermediate node and is not wrapped itself. A null node is
		/// skipped.
		/// </summary>
		internal static void SelectActivator(PdfCosDictionary pageNode, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			if (pageNode == null)
			{
				return;
			}

			if (pageNode[PdfNames.MediaBox] != null)
			{
				mediaBox = pageNode[PdfNames.MediaBox] as PdfCosArray;
			}

			if (pageNode[PdfNames.CropBox] != null)
			{
				cropBox = pageNode[PdfNames.CropBox] as PdfCosArray;
			}

			var kids = pageNode[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					SelectActivator(kids[i] as PdfCosDictionary, mediaBox, cropBox);
				}
				return;
			}

			CheckBuilder(pageNode, mediaBox, cropBox);
		}

		/// <summary>
		/// Wraps a single page's content so it is bracketed by a save-state stream at the start and
		/// a restore-state stream at the end. This keeps graphics state set by one page's content
		/// from leaking past it. A single Contents stream is first turned into a one-element array.
		/// If a page has no Contents, the result is an array holding only the two new streams.
		/// </summary>
		internal static void CheckBuilder(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			var contents = page[PdfNames.Contents] as PdfCosArray;

			if (contents == null)
			{
				contents = new PdfCosArray();
				var pdfCosStream = page[PdfNames.Contents] as PdfCosStream;

				if (pdfCosStream != null)
				{
					contents.Add(pdfCosStream);
				}

				page[PdfNames.Contents] = contents;
			}

			var saveStateStream = new PdfCosStream();
			saveStateStream.InternalStream = new PdfBlockStream();
			PackageInvoker.BatchBuildMethod(saveStateStream.InternalStream, PdfConstants.CommandSaveState);
			// The save-state stream must come before every existing content stream, so it is
			// inserted at index 0 rather than appended.
			contents.Insert(0, saveStateStream); //save at first

			var restoreStateStream = new PdfCosStream();
			restoreStateStream.InternalStream = new PdfBlockStream();
			PackageInvoker.BatchBuildMethod(restoreStateStream.InternalStream, PdfConstants.CommandRestoreState);

			// CropBox takes priority over MediaBox for the page rectangle passed with the restore
			// stream.
			var pageRectangle = new PdfStandardRectangle(cropBox != null ? cropBox : mediaBox);
			PackageInvoker.ConnectPath(restoreStateStream, pageRectangle);

			contents.Add(restoreStateStream); //restore at last
		}

		private void MergeOutlines(PdfFile pdfFile, PdfFile newFile)
		{
			var mainOutlines = pdfFile.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;
			var newOutlines = newFile.SaveQueue[PdfNames.Outlines] as PdfCosDictionary;

			if (mainOutlines == null)
			{
				pdfFile.SaveQueue[PdfNames.Outlines] = newOutlines;
				return;
			}

			if (newOutlines != null)
			{
				// If the main outline has no Last item, the incoming outline replaces it entirely
				// instead of being linked on.
				var mainlast = mainOutlines[PdfNames.Last] as PdfCosDictionary;

				if (mainlast == null)
				{
					pdfFile.SaveQueue[PdfNames.Outlines] = newOutlines;
					return;
				}

				var newFirst = newOutlines[PdfNames.First] as PdfCosDictionary;

				if (newFirst != null)
				{
					// Count is summed and the incoming top-level items are linked after the main
					// outline's last item. For example, Count 4 plus Count 2 gives 6.
					int count = mainOutlines.AddQueue(PdfNames.Count, 0) + newOutlines.AddQueue(PdfNames.Count, 0);
					mainOutlines[PdfNames.Count] = new PdfCosNumber(count);

					mainlast[PdfNames.Next] = newFirst;
					newFirst[PdfNames.Prev] = mainlast;

					mainOutlines[PdfNames.Last] = newOutlines[PdfNames.Last];
					// Only top-level items are re-parented. Deeper items keep their own parents,
					// which are unchanged by the move.
					while (newFirst != null)
					{
						newFirst[PdfNames.Parent] = mainOutlines;
						newFirst = newFirst[PdfNames.Next] as PdfCosDictionary;
					}
				}
			}
		}

		private void MergeOptionalContent(PdfFile mainFile, PdfFile newFile)
		{
			var main = mainFile.SaveQueue[PdfNames.OCProperties] as PdfCosDictionary;
			var @new = newFile.SaveQueue[PdfNames.OCProperties] as PdfCosDictionary;

			if (@new != null) //is layered
			{
				if (main == null)
				{
					mainFile.SaveQueue[PdfNames.OCProperties] = @new;
					return;
				}

				//ocGs (Required): A required array of indirect references to all the optional content groups in the document, in any order. Every optional content group shall appear in this array
				var mainOcgs = main[PdfNames.OCGs] as PdfCosArray;
				var newOcgs = @new[PdfNames.OCGs] as PdfCosArray;

				if (newOcgs != null)
				{
					if (mainOcgs == null)
					{
						main[PdfNames.OCGs] = newOcgs;
					}
					else
					{
						mainOcgs.AddRange(newOcgs);
					}
				}

				//D (Required): A required optional content configuration dictionary specifying the default viewing state. If the D entry is missing, or if any required entries are missing from the D entry, then a default viewing state with the following values for the required entries shall be constructed: Name: Unspecified Creator: (empty string; omitted if document-level metadata specifies a value for this property) BaseState: ON ON: All optional content groups in OCGs ListMode: AllPages.
				var mainD = main[PdfNames.D] as PdfCosDictionary;
				var newD = @new[PdfNames.D] as PdfCosDictionary;

				if (newD != null)
				{
					if (mainD == null)
					{
						main[PdfNames.D] = newD;
					}
					else
					{
						MergeOptionalContentConfig(mainD, newD);
					}
				}

				//Configs (Optional): An optional array of alternate optional content configuration dictionaries
				var mainConfigs = main[PdfNames.Configs] as PdfCosArray;
				var newConfigs = @new[PdfNames.Configs] as PdfCosArray;

				if (newConfigs != null)
				{
					if (mainConfigs == null)
					{
						main[PdfNames.Configs] = newConfigs;
					}
					else
					{
						mainConfigs.AddRange(newConfigs);
					}
				}
			}
		}

		/// <summary>
		/// Single-valued entries keep the main file's value and fill it from the new file only when
		/// missing. Array entries are concatenated, so groups from both files stay listed.
		/// </summary>
		private void MergeOptionalContentConfig(PdfCosDictionary main, PdfCosDictionary @new)
		{
			CopyMissingEntry(main, @new, PdfNames.Name);
			CopyMissingEntry(main, @new, PdfNames.Creator);

			CopyMissingEntry(main, @new, PdfNames.BaseState); //defaults to ON
			AppendArrayEntry(main, @new, PdfNames.ON); //defaults to list all OCGs
			AppendArrayEntry(main, @new, PdfNames.OFF); //defaults to empty list

			CopyMissingEntry(main, @new, PdfNames.Intent);
			AppendArrayEntry(main, @new, PdfNames.AS);

			AppendArrayEntry(main, @new, PdfNames.Order);

			CopyMissingEntry(main, @new, PdfNames.ListMode); //DEFAULTS TO AllPages

			AppendArrayEntry(main, @new, PdfNames.RBGroups);
			AppendArrayEntry(main, @new, PdfNames.Locked);
		}

		private void CopyMissingEntry(PdfCosDictionary main, PdfCosDictionary @new, PdfCosName key)
		{
			var main_Entry = main[key];
			var new_Entry = @new[key];

			if (new_Entry != null)
			{
				if (main_Entry == null)
				{
					main[key] = new_Entry;
				}
			}
		}

		private void AppendArrayEntry(PdfCosDictionary main, PdfCosDictionary @new, PdfCosName key)
		{
			var main_Entry = main[key] as PdfCosArray;
			var new_Entry = @new[key] as PdfCosArray;

			if (new_Entry != null)
			{
				if (main_Entry == null)
				{
					main[key] = new_Entry;
				}
				else
				{
					main_Entry.AddRange(new_Entry);
				}
			}
		}

		private void MergeNameTree(ClientToken targetTree, PdfCosDictionary names, PdfCosName treeName)
		{
			if (names != null)
			{
				var dest = names[treeName] as PdfCosDictionary;

				if (dest != null)
				{
					var nameTree = new ClientToken(dest);
					nameTree.GenerateMenuItem();
					targetTree.ConnectPath(nameTree);
				}
			}
		}

		private PdfCosDictionary BuildNamesDictionary()
		{
			var names = new PdfCosDictionary();

			if (!destsTree.DeletePath())
			{
				destsTree.OpenDevice();
				// The same argument, 32, is used for all three trees before each tree is written.
				destsTree.OpenToolbar(32);
				names[PdfNames.Dests] = destsTree.BatchBuildMethod;
			}

			if (!javaScriptTree.DeletePath())
			{
				javaScriptTree.OpenDevice();
				javaScriptTree.OpenToolbar(32);
				names[PdfNames.JavaScript] = javaScriptTree.BatchBuildMethod;
			}

			if (!embeddedFilesTree.DeletePath())
			{
				embeddedFilesTree.OpenDevice();
				embeddedFilesTree.OpenToolbar(32);
				names[PdfNames.EmbeddedFiles] = embeddedFilesTree.BatchBuildMethod;
			}

			return names;
		}

		private void MergeAcroForms(PdfFile pdfFile, PdfFile newFile)
		{
			var pdfAcroForm = pdfFile.SaveQueue[PdfNames.AcroForm] as PdfCosDictionary;
			var newAcroForm = newFile.SaveQueue[PdfNames.AcroForm] as PdfCosDictionary;

			if (newAcroForm == null)
			{
				return;
			}

			if (pdfAcroForm == null)
			{
				pdfFile.SaveQueue[PdfNames.AcroForm] = newAcroForm;
			}
			else
			{
				var pdfFields = pdfAcroForm[PdfNames.Fields] as PdfCosArray;
				
				if (pdfFields == null)
				{
					pdfFields = new PdfCosArray();
					pdfAcroForm[PdfNames.Fields] = pdfFields;
				}

				var newFields = newAcroForm[PdfNames.Fields] as PdfCosArray;

				if (newFields != null)
				{
					if (newFields.Length > 0)
					{
						for (int i = 0; i < newFields.Length; i++)
						{
							MergeField(newFields[i] as PdfCosDictionary, pdfFields);
						}
					}
				}
			}
		}

		private void MergeField(PdfCosDictionary field, PdfCosArray fields)
		{
			if (field == null)
			{
				return;
			}

			// Fields without a name are always appended as separate fields. A named field is
			// matched against existing fields at the same level by exact name, and only the first
			// match is used.
			string fieldName = field.GetKeyValueAsString(PdfNames.T, "");

			if (fieldName == "")
			{
				fields.Add(field);
				return;
			}

			bool merged = false;

			for (int i = 0; i < fields.Length; i++)
			{
				var existingField = fields[i] as PdfCosDictionary;

				if (existingField.GetKeyValueAsString(PdfNames.T, "") == fieldName)
				{
					var fieldKids = field[PdfNames.Kids] as PdfCosArray;
					var existingKids = existingField[PdfNames.Kids] as PdfCosArray;

					// When both same-named fields have kids, the merge recurses into the kids.
					// Otherwise any terminal field is first given a Kids array before the two sets
					// of widgets are joined.
					if (fieldKids != null && existingKids != null)
					{
						for (int j = 0; j < fieldKids.Length; j++)
						{
							MergeField(fieldKids[j] as PdfCosDictionary, existingKids);
						}
					}
					else if (fieldKids == null && existingKids == null)
					{
						RegistryDictionary.ConnectTemplate(existingField);
						ReplacePageAnnotation(existingField);

						RegistryDictionary.ConnectTemplate(field);
						ReplacePageAnnotation(field);

						fieldKids = field[PdfNames.Kids] as PdfCosArray;
						existingKids = existingField[PdfNames.Kids] as PdfCosArray;
						existingKids.AddRange(fieldKids);
					}
					else if (fieldKids == null && existingKids != null)
					{
						RegistryDictionary.ConnectTemplate(field);
						ReplacePageAnnotation(field);

						fieldKids = field[PdfNames.Kids] as PdfCosArray;
						existingKids.AddRange(fieldKids);
					}
					else
					{
						RegistryDictionary.ConnectTemplate(existingField);
						ReplacePageAnnotation(existingField);

						existingKids = existingField[PdfNames.Kids] as PdfCosArray;
						existingKids.AddRange(fieldKids);
					}

					merged = true;
					break;
				}
			}

			if (!merged)
			{
				fields.Add(field);
			}
		}

		/// <summary>
		/// When a page's annotation list holds the field dictionary itself, that entry is replaced
		/// with its first kid. This keeps the page pointing at the widget after the field was
		/// split. Only the first kid's page is checked.
		/// </summary>
		private void ReplacePageAnnotation(PdfCosDictionary field)
		{
			//first child
			var firstKid = (field[PdfNames.Kids] as PdfCosArray)[0] as PdfCosDictionary;

			var page = firstKid[PdfNames.P] as PdfCosDictionary; //page object

			if (page != null)
			{
				var pageAnnots = page[PdfNames.Annots] as PdfCosArray;

				if (pageAnnots == null)
				{
					pageAnnots = new PdfCosArray();
					page[PdfNames.Annots] = pageAnnots;
				}

				for (int i = 0; i < pageAnnots.Length; i++)
				{
					if (pageAnnots[i] == field)
					{
						pageAnnots[i] = firstKid;
						break;
					}
				}
			}
		}
	}
}
