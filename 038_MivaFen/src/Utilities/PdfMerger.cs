/*
 * Combines several PDF files into one by taking the first appended file as the base and grafting
 * every later file's page tree, outlines, optional content, form fields and three name trees into
 * it. The first AppendFile call wraps the base page tree under a new root node, and each later
 * call adds the incoming page tree as another kid of that root and sums the counts. Name trees
 * from all files, the first included, are gathered in three PdfResourceManager fields. They are
 * written into the base only when Save builds a fresh Names dictionary. AppendFile must run at
 * least once before Save or before setting DocumentInformation, because both dereference m_file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Resources;
using MivaFen.Graphics;
using MivaFen.Security;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Represents PDF file merge utility. 
	/// </summary>
	public class PdfMerger
	{
		/// <summary>
		/// Base file that receives everything merged; it is null until the first AppendFile assigns
		/// it.
		/// </summary>
		private PdfFile m_file = null;
		/// <summary>
		/// Accumulates the Dests name trees of every appended file; like the two managers below, it
		/// starts from a container whose Names entry is an empty array.
		/// </summary>
		private PdfResourceManager m_namesDictionaries = new PdfResourceManager(new PdfCosDictionaryContainer(
			new PdfCosObject[] { PdfNames.Names, new PdfCosArray() }
			)
		);

		/// <summary>
		/// Accumulates the JavaScript name trees, whatever its name suggests.
		/// </summary>
		private PdfResourceManager m_fieldsManager = new PdfResourceManager(new PdfCosDictionaryContainer(
			new PdfCosObject[] { PdfNames.Names, new PdfCosArray() } 
			)
		);

		/// <summary>
		/// Accumulates the EmbeddedFiles name trees.
		/// </summary>
		private PdfResourceManager m_embeddedFilesManager = new PdfResourceManager(new PdfCosDictionaryContainer(
			new PdfCosObject[] { PdfNames.Names, new PdfCosArray() } 
			)
		);

		private PdfDocumentInformation m_documentInformation;

		/// <summary>
		/// Gets or sets document information that will be used in the merged document.
		/// </summary>
		/// <value>Document information that will be used in the merged document.</value>
		public PdfDocumentInformation DocumentInformation
		{
			get
			{
				return m_documentInformation;
			}
			// Writes straight into m_file, so a file must already be appended; a null value clears
			// EnableMemory and also removes the Metadata entry from the base file's
			// AllocateReference.
			set
			{
				m_documentInformation = value;
				if (m_documentInformation != null)
				{
					m_file.EnableMemory = m_documentInformation.DetachQueue;
				}
				else
				{
					m_file.EnableMemory = null;
					m_file.AllocateReference[PdfNames.Metadata] = null;
				}
			}
		}

		/// <summary>
		/// Saves the merged files to the specified file name.
		/// </summary>
		/// <param name="fileName">File name to write merged files to.</param>
		/// <param name="securityHandler">Optional security handler used to encrypt merged file.</param>
		/// <param name="enableObjectCompression">If <c>true</c> objects will be compressed using FLATE filter.</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// File.Create replaces any existing file at that path, and the stream is flushed
			// before it is disposed.
			using (var fs = File.Create(fileName))
			{
				Save(fs, securityHandler, enableObjectCompression);
				fs.Flush();
			}
		}

		/// <summary>
		/// Appends file to merge list.
		/// </summary>
		/// <param name="fileName">File name of another file to merge</param>
		/// <param name="password">Optiona argument for one password. </param>
		public void AppendFile(string fileName, string password = null)
		{
			using (var fs = File.OpenRead(fileName))
			{
				AppendFile(fs, password);
			}
		}

		/// <summary>
		/// Merges multiple files into a single file.
		/// </summary>
		/// <param name="outputFile">Output file name.</param>
		/// <param name="inputFiles">A list of input file names to merge.</param>
		public static void MergeFiles(string outputFile, params string[] inputFiles)
		{
			// Rejects a null or empty list up front, because Save on a merger with no appended
			// file would fail on the null base.
			if (inputFiles == null || inputFiles.Length == 0)
			{
				throw new ArgumentException(AppResources.NoInputFilesExceptionMessage);
			}
			var merger = new PdfMerger();
			for (var i = 0; i < inputFiles.Length; i++)
			{
				merger.AppendFile(inputFiles[i]);
			}
			merger.Save(outputFile);
		}

		/// <summary>
		/// Merges multiple PDF files into a single one.
		/// </summary>
		/// <param name="output">Output stream where merged input streams will be written to.</param>
		/// <param name="input">A list of input streams in PDF format.</param>
		public static void MergeFiles(Stream output, params Stream[] input)
		{
			if (input == null || input.Length == 0)
			{
				throw new ArgumentException(AppResources.NoInputFilesExceptionMessage);
			}
			var merger = new PdfMerger();
			for (int i = 0; i < input.Length; i++)
			{
				merger.AppendFile(input[i]);
			}
			merger.Save(output);
		}

		/// <summary>
		/// Saves merged files to a stream.
		/// </summary>
		/// <param name="output">Output stream to write merged files to.</param>
		/// <param name="securityHandler">Optional security handler used to encrypt merged file.</param>
		/// <param name="enableObjectCompression">If <c>true</c> objects will be compressed using FLATE filter.</param>
		public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// The same random source yields the 16-byte identifier and the last argument passed to
			// CheckAssistant.
			var ran = m_file.ReduceMenu();
			var id = new byte[16];
			ran.NextBytes(id);
			var namesDictionary = CreateNamesDictionary();
			// The merged Names dictionary is installed only when at least one tree has entries;
			// otherwise the base file's own Names entry is left as it was.
			if (namesDictionary.DeployConnection.Count > 0)
			{
				m_file.AllocateReference[PdfNames.Names] = namesDictionary;
			}
			// The handler gets the identifier and is prepared here, before CheckAssistant writes
			// the output with it.
			if (securityHandler != null)
			{
				securityHandler.QuoteNode = id;
				securityHandler.ToggleXmlFile();
			}
			// The identifier is passed twice, as both values of the pair.
			m_file.CheckAssistant(output, id, id, securityHandler, enableObjectCompression, ran.Next());
		}

		/// <summary>
		/// Appends file to merge list.
		/// </summary>
		/// <param name="input">Input stream of another file to merge</param>
		/// <param name="password">Optiona argument for one password. </param>
		public void AppendFile(Stream input, string password = null)
		{
			var pdfFile = new PdfFileEx(input, password);
			AppendFile(pdfFile);
		}

		/// <summary>
		/// Appends an already loaded file to merge list.
		/// </summary>
		/// <param name="pdfFile">Loaded file to merge.</param>
		public void AppendFile(PdfFileEx pdfFile)
		{
			// First file: it becomes the base, and its existing page-tree root is pushed one level
			// down under a new root so that later files can be added beside it as sibling kids.
			if (m_file == null)
			{
				m_file = pdfFile;
				var pages = m_file.AllocateReference[PdfNames.Pages] as PdfCosDictionary;
				var kidsParent = new PdfCosDictionaryContainer();
				kidsParent[PdfNames.Type] = PdfNames.Pages;
				// Count is copied from the old root, so a 12-page base gives the new root Count
				// 12.
				kidsParent[PdfNames.Count] = new PdfCosNumber(pages.OrderStub(PdfNames.Count));
				var kids = new PdfCosArray();
				kids.Add(pages);
				kidsParent[PdfNames.Kids] = kids;
				// Runs before the new parent is attached, so the boxes each leaf inherits come
				// only from the old root and its descendants.
				PrintServer(pages, null, null);
				pages[PdfNames.Parent] = kidsParent;
				m_file.AllocateReference[PdfNames.Pages] = kidsParent;
				var names = m_file.AllocateReference[PdfNames.Names] as PdfCosDictionary;
				// The base file's own name trees also go into the accumulators, so they survive
				// when Save replaces Names.
				MergeNameTree(m_namesDictionaries, names, PdfNames.Dests);
				MergeNameTree(m_fieldsManager, names, PdfNames.JavaScript);
				MergeNameTree(m_embeddedFilesManager, names, PdfNames.EmbeddedFiles);
			}
			else
			{
				// Later file: pages, outlines and optional content are merged first and forms
				// last; the name trees are read from the incoming file's AllocateReference.
				MergePages(m_file, pdfFile);
				MergeOutlines(m_file, pdfFile);
				MergeOptionalContent(m_file, pdfFile);
				var names = pdfFile.AllocateReference[PdfNames.Names] as PdfCosDictionary;
				MergeNameTree(m_namesDictionaries, names, PdfNames.Dests);
				MergeNameTree(m_fieldsManager, names, PdfNames.JavaScript);
				MergeNameTree(m_embeddedFilesManager, names, PdfNames.EmbeddedFiles);
				MergeForms(m_file, pdfFile);
			}
		}

		/// <summary>
		/// Adds the incoming page-tree root as a new kid of the base root after passing its leaf
		/// pages through PrintServer. Example: a base Count of 12 and an incoming Count of 5 give
		/// 17, which is also stored in m_file.NavigateConnection.DetachConnection.
		/// </summary>
		private void MergePages(PdfFile m_file, PdfFile pdfFile)
		{
			var pages = m_file.AllocateReference[PdfNames.Pages] as PdfCosDictionary;
			var newPages = pdfFile.AllocateReference[PdfNames.Pages] as PdfCosDictionary;
			PrintServer(newPages, null, null);
			var count = pages.OrderStub(PdfNames.Count);
			var newCount = newPages.OrderStub(PdfNames.Count);
			count += newCount;
			pages[PdfNames.Count] = new PdfCosNumber(count);
			m_file.NavigateConnection.DetachConnection = count;
			(pages[PdfNames.Kids] as PdfCosArray).Add(newPages);
			// Reparents the incoming root so that the new kid points back to the base root.
			newPages[PdfNames.Parent] = pages;
		}

		/// <summary>
		/// Walks a page tree depth-first, carrying the nearest MediaBox and CropBox down from
		/// ancestors, with a node's own value overriding what it received. Any node without a Kids
		/// array is treated as a leaf and passed to ConnectActivity. A null node ends that branch
		/// silently, and so does a kid that is not a dictionary.
		/// </summary>
		internal static void PrintServer(PdfCosDictionary pages, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			if (pages == null)
			{
				return;
			}
			if (pages[PdfNames.MediaBox] != null)
			{
				mediaBox = pages[PdfNames.MediaBox] as PdfCosArray;
			}

			if (pages[PdfNames.CropBox] != null)
			{
				cropBox = pages[PdfNames.CropBox] as PdfCosArray;
			}
			var kids = pages[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					PrintServer(kids[i] as PdfCosDictionary, mediaBox, cropBox);
				}
			}
			else
			{
				ConnectActivity(pages, mediaBox, cropBox);
			}
		}

		/// <summary>
		/// Wraps one page's content: a stream built from AppResources.SaveCommands goes first, and
		/// a stream built from AppResources.DrawXObjectCommands plus a rectangle goes last.
		/// </summary>
		internal static void ConnectActivity(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			// Contents may be a single stream or an array. A single stream becomes a one-element
			// array, and no stream at all becomes an empty array, so the insert and append below
			// always work.
			var contents = page[PdfNames.Contents] as PdfCosArray;
			if (contents == null)
			{
				contents = new PdfCosArray();
				var cnt = page[PdfNames.Contents] as PdfCosStream;
				if (cnt != null)
				{
					contents.Add(cnt);
				}
				page[PdfNames.Contents] = contents;
			}
			var cosStream = new PdfCosStream();
			cosStream.InternalStream = new PdfBlockStream();
			Resource.DetachQueue(cosStream.InternalStream, AppResources.SaveCommands);
			contents.Insert(0, cosStream);

			var stream = new PdfCosStream();
			stream.InternalStream = new PdfBlockStream();
			Resource.DetachQueue(stream.InternalStream, AppResources.DrawXObjectCommands);
			// CropBox wins over MediaBox when both were found; a page with only an inherited
			// MediaBox uses that one.
			var rect = new PdfStandardRectangle(cropBox != null ? cropBox : mediaBox);
			Resource.ChangeNode(stream, rect);
			contents.Add(stream);
		}

		/// <summary>
		/// Appends the incoming outline's top-level items after the base's last item and links them
		/// in both directions.
		/// </summary>
		private void MergeOutlines(PdfFile m_file, PdfFile pdfFile)
		{
			var outlines = m_file.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
			var newOutlines = pdfFile.AllocateReference[PdfNames.Outlines] as PdfCosDictionary;
			// With no base outline, the incoming one is taken as it is, even when it is null.
			if (outlines == null)
			{
				m_file.AllocateReference[PdfNames.Outlines] = newOutlines;
				return;
			}
			if (newOutlines != null)
			{
				// A base outline with no Last item is treated as empty and replaced outright.
				var last = outlines[PdfNames.Last] as PdfCosDictionary;
				if (last == null)
				{
					m_file.AllocateReference[PdfNames.Outlines] = newOutlines;
					return;
				}
				var newFirst = newOutlines[PdfNames.First] as PdfCosDictionary;
				if (newFirst != null)
				{
					// Counts are summed, so 3 plus 2 gives 5.
					var count = outlines.OrderStub(PdfNames.Count);
					var newCount = newOutlines.OrderStub(PdfNames.Count);
					count += newCount;
					outlines[PdfNames.Count] = new PdfCosNumber(count);
					last[PdfNames.Next] = newFirst;
					newFirst[PdfNames.Prev] = last;
					outlines[PdfNames.Last] = newOutlines[PdfNames.Last];
					// Only the incoming top-level items are reparented; deeper items keep pointing
					// to their own parents.
					while (newFirst != null)
					{
						newFirst[PdfNames.Parent] = outlines;
						newFirst = newFirst[PdfNames.Next] as PdfCosDictionary;
					}
				}
			}
		}

		/// <summary>
		/// Merges optional content properties: the OCGs and Configs arrays are concatenated, and
		/// the default configuration D is combined entry by entry. Nothing happens when the
		/// incoming file has no such properties, and when the base has none the incoming dictionary
		/// is adopted whole.
		/// </summary>
		private void MergeOptionalContent(PdfFile m_file, PdfFile pdfFile)
		{
			var p = m_file.AllocateReference[PdfNames.OCProperties] as PdfCosDictionary;
			var newP = pdfFile.AllocateReference[PdfNames.OCProperties] as PdfCosDictionary;
			if (newP != null)
			{
				if (p == null)
				{
					m_file.AllocateReference[PdfNames.OCProperties] = newP;
					return;
				}
				var ocgs = p[PdfNames.OCGs] as PdfCosArray;
				var newOCGs = newP[PdfNames.OCGs] as PdfCosArray;
				if (newOCGs != null)
				{
					if (ocgs == null)
					{
						p[PdfNames.OCGs] = newOCGs;
					}
					else
					{
						ocgs.AddRange(newOCGs);
					}
				}
				var d = p[PdfNames.D] as PdfCosDictionary;
				var newD = newP[PdfNames.D] as PdfCosDictionary;
				if (newD != null)
				{
					if (d == null)
					{
						p[PdfNames.D] = newD;
					}
					else
					{
						MergeOptionalContentConfig(d, newD);
					}
				}
				var configs = p[PdfNames.Configs] as PdfCosArray;
				var newConfigs = newP[PdfNames.Configs] as PdfCosArray;
				if (newConfigs != null)
				{
					if (configs == null)
					{
						p[PdfNames.Configs] = newConfigs;
					}
					else
					{
						configs.AddRange(newConfigs);
					}
				}
			}
		}

		/// <summary>
		/// Scalar entries keep the base value when one is present (MergeEntry), while array entries
		/// are concatenated with the base items first (MergeArray).
		/// </summary>
		private void MergeOptionalContentConfig(PdfCosDictionary d, PdfCosDictionary md)
		{
			MergeEntry(d, md, PdfNames.Name);
			MergeEntry(d, md, PdfNames.Creator);
			MergeEntry(d, md, PdfNames.BaseState);
			MergeArray(d, md, PdfNames.ON);
			MergeArray(d, md, PdfNames.OFF);
			MergeEntry(d, md, PdfNames.Intent);
			MergeArray(d, md, PdfNames.AS);
			MergeArray(d, md, PdfNames.Order);
			MergeEntry(d, md, PdfNames.ListMode);
			MergeArray(d, md, PdfNames.RBGroups);
			MergeArray(d, md, PdfNames.Locked);
		}

		/// <summary>
		/// First wins: the incoming value is copied only when the base has no value for the key.
		/// </summary>
		private void MergeEntry(PdfCosDictionary d, PdfCosDictionary md, PdfCosName key)
		{
			var n1 = d[key];
			var n2 = md[key];
			if (n2 != null)
			{
				if (n1 == null)
				{
					d[key] = n2;
				}
			}
		}

		/// <summary>
		/// The incoming array is adopted when the base has none; otherwise its items are appended
		/// to the base array in place.
		/// </summary>
		private void MergeArray(PdfCosDictionary d, PdfCosDictionary md, PdfCosName key)
		{
			var a1 = d[key] as PdfCosArray;
			var a2 = md[key] as PdfCosArray;
			if (a2 != null)
			{
				if (a1 == null)
				{
					d[key] = a2;
				}
				else
				{
					a1.AddRange(a2);
				}
			}
		}

		/// <summary>
		/// Skips silently when the file has no Names dictionary or no tree under the key. Otherwise
		/// the tree is loaded into a temporary manager through ListDatabase and handed to the
		/// accumulator through ChangeNode.
		/// </summary>
		private void MergeNameTree(PdfResourceManager resourceManager, PdfCosDictionary dictionary, PdfCosName key)
		{
			if (dictionary != null)
			{
				var namesDict = dictionary[key] as PdfCosDictionary;
				if (namesDict != null)
				{
					var rm = new PdfResourceManager(namesDict);
					rm.ListDatabase();
					resourceManager.ChangeNode(rm);
				}
			}
		}

		/// <summary>
		/// Builds a fresh Names dictionary holding only the trees whose manager reports TestStub as
		/// false. Each such manager is finished with ToggleForm and AllocateResource(32) before its
		/// DetachQueue result is stored under its key.
		/// </summary>
		private PdfCosDictionary CreateNamesDictionary()
		{
			var dict = new PdfCosDictionary();
			if (!m_namesDictionaries.TestStub())
			{
				m_namesDictionaries.ToggleForm();
				m_namesDictionaries.AllocateResource(32);
				dict[PdfNames.Dests] = m_namesDictionaries.DetachQueue;
			}
			if (!m_fieldsManager.TestStub())
			{
				m_fieldsManager.ToggleForm();
				m_fieldsManager.AllocateResource(32);
				dict[PdfNames.JavaScript] = m_fieldsManager.DetachQueue;
			}
			if (!m_embeddedFilesManager.TestStub())
			{
				m_embeddedFilesManager.ToggleForm();
				m_embeddedFilesManager.AllocateResource(32);
				dict[PdfNames.EmbeddedFiles] = m_embeddedFilesManager.DetachQueue;
			}
			return dict;
		}

		/// <summary>
		/// When the base has no AcroForm, the incoming one is adopted whole. Otherwise each
		/// incoming top-level field is merged into the base Fields array, which is created first if
		/// it is missing.
		/// </summary>
		private void MergeForms(PdfFile m_file, PdfFile pdfFile)
		{
			var acroForm = m_file.AllocateReference[PdfNames.AcroForm] as PdfCosDictionary;
			var newAcroForm = pdfFile.AllocateReference[PdfNames.AcroForm] as PdfCosDictionary;
			if (newAcroForm != null)
			{
				if (acroForm == null)
				{
					m_file.AllocateReference[PdfNames.AcroForm] = newAcroForm;
					return;
				}
				var acroFormFields = acroForm[PdfNames.Fields] as PdfCosArray;
				if (acroFormFields == null)
				{
					acroFormFields = new PdfCosArray();
					acroForm[PdfNames.Fields] = acroFormFields;
				}
				var newAcroFormFields = newAcroForm[PdfNames.Fields] as PdfCosArray;
				if (newAcroFormFields != null)
				{
					if (newAcroFormFields.Length > 0)
					{
						for (int i = 0; i < newAcroFormFields.Length; i++)
						{
							MergeField(newAcroFormFields[i] as PdfCosDictionary, acroFormFields);
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges one field into a Fields or Kids array by its T name, and a field whose T is
		/// missing or empty is appended without any matching. On a name match, when both sides have
		/// kids the children are merged recursively. Otherwise each side without kids goes through
		/// WindowScope.GeneratePlugin and ReplaceWidgetAnnotation, after which its Kids is read and
		/// the incoming kids are appended to the base kids. Only the first match is used; with no
		/// match the field is appended.
		/// </summary>
		private void MergeField(PdfCosDictionary dictionary, PdfCosArray acroFormFields)
		{
			if (dictionary == null)
			{
				return;
			}
			var name = dictionary.GetKeyValueAsString(PdfNames.T, "");
			if (name == "")
			{
				acroFormFields.Add(dictionary);
				return;
			}
			var s = false;
			for (int k = 0; k < acroFormFields.Length; k++)
			{
				var acrofield = acroFormFields[k] as PdfCosDictionary;
				if (acrofield.GetKeyValueAsString(PdfNames.T, "") == name)
				{
					var kids = dictionary[PdfNames.Kids] as PdfCosArray;
					var acrokids = acrofield[PdfNames.Kids] as PdfCosArray;
					if (kids != null && acrokids != null)
					{
						for (int i = 0; i < kids.Length; i++)
						{
							MergeField(kids[i] as PdfCosDictionary, acrokids);
						}
					}
					else if (kids == null && acrokids == null)
					{
						WindowScope.GeneratePlugin(acrofield);
						ReplaceWidgetAnnotation(acrofield);
						WindowScope.GeneratePlugin(dictionary);
						ReplaceWidgetAnnotation(dictionary);
						kids = dictionary[PdfNames.Kids] as PdfCosArray;
						acrokids = acrofield[PdfNames.Kids] as PdfCosArray;
						acrokids.AddRange(kids);
					}
					else if (kids == null && acrokids != null)
					{
						WindowScope.GeneratePlugin(dictionary);
						ReplaceWidgetAnnotation(dictionary);
						kids = dictionary[PdfNames.Kids] as PdfCosArray;
						acrokids.AddRange(kids);
					}
					else
					{
						WindowScope.GeneratePlugin(acrofield);
						ReplaceWidgetAnnotation(acrofield);
						var ak = acrofield[PdfNames.Kids] as PdfCosArray;
						ak.AddRange(kids);
					}


					// s records whether a same-named field absorbed this one, so the fallback
					// append below is skipped.
					s = true;
					break;
				}
			}
			if (!s)
			{
				acroFormFields.Add(dictionary);
			}
		}

		/// <summary>
		/// After a field has been given kids, the page that its first kid names through P gets that
		/// kid in place of the field in its Annots array. When Annots is missing, an empty array is
		/// created, so nothing matches and it stays empty. A kid with no P is left alone.
		/// </summary>
		private void ReplaceWidgetAnnotation(PdfCosDictionary dictionary)
		{
			var annot = (dictionary[PdfNames.Kids] as PdfCosArray)[0] as PdfCosDictionary;
			var annotPage = annot[PdfNames.P] as PdfCosDictionary;
			if (annotPage != null)
			{
				var pageAnnots = annotPage[PdfNames.Annots] as PdfCosArray;
				if (pageAnnots == null)
				{
					pageAnnots = new PdfCosArray();
					annotPage[PdfNames.Annots] = pageAnnots;
				}
				for (int i = 0; i < pageAnnots.Length; i++)
				{
					if (pageAnnots[i] == dictionary)
					{
						pageAnnots[i] = annot;
						break;
					}
				}
			}
		}
	}
}
