/*
 * Combines several PDF documents into one by taking the first appended file as the output document
 * and grafting each later file's structure onto it. AppendFile must be called at least once before
 * Save, since that first call sets the shared _pdfFile. Later calls merge the page tree, outlines,
 * optional content and form fields in place. The Dests, JavaScript and EmbeddedFiles name trees of
 * every file are gathered in three MethodSerializer accumulators. Save turns them into a Names
 * dictionary and writes the document with a random 16-byte ID.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Utilities
{
	/// <summary>Represents a PDF file merger.</summary>
	public class PdfMerger
	{

		/// <summary>
		/// The first file passed to AppendFile; every later file is merged into its objects, and
		/// Save writes it out, so it stays null until the first append.
		/// </summary>
		PdfFile _pdfFile;
		/// <summary>
		/// Each of these three accumulators collects one name tree kind from every appended file in
		/// append order, and BuildNamesDictionary reads them back when saving.
		/// </summary>
		MethodSerializer _destsMerger;
		MethodSerializer _javaScriptMerger;
		MethodSerializer _embeddedFilesMerger;

		PdfDocumentInformation _documentInformation;

		/// <summary>Document information (Title, Author, Etc...).</summary>
		public PdfDocumentInformation DocumentInformation
		{
			get
			{
				return _documentInformation;
			}
			set
			{
				// Assigning a value hands its UnregisterClient object to the output file, so the
				// change takes effect at Save.
				_documentInformation = value;
				if (_documentInformation != null)
				{
					_pdfFile.RebuildAssembly = _documentInformation.UnregisterClient;
				}
				else
				{
					// Clearing also removes the Metadata entry, so the output keeps no document
					// info from the first input.
					_pdfFile.RebuildAssembly = null;
					_pdfFile.UncheckAssembly[PdfNames.Metadata] = null;
				}
			}
		}

		/// <summary>Creates a new instance of the <see cref="PdfMerger"/> class.</summary>
		public PdfMerger()
		{
			// Each accumulator starts as its own container keyed Names over an empty array, so the
			// three trees never share entries.
			_destsMerger = new MethodSerializer(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
			_javaScriptMerger = new MethodSerializer(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
			_embeddedFilesMerger = new MethodSerializer(new PdfCosDictionaryContainer(PdfNames.Names, new PdfCosArray()));
		}

		/// <summary>Saves the merged document to a file.</summary>
		/// <param name="fileName">Output file name.</param>
		/// <param name="securityHandler">Optional security handler used to encrypt the output.</param>
		/// <param name="enableObjectCompression">Whether objects are compressed.</param>
		public void Save(string fileName, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// File.Create truncates an existing file; the using block closes it even if writing
			// throws.
			using (FileStream output = File.Create(fileName))
			{
				this.Save(output, securityHandler, enableObjectCompression);
				output.Flush();
			}
		}

		/// <summary>Appends a merge file.</summary>
		/// <param name="fileName">Input file name.</param>
		/// <param name="password">Input file password.</param>
		public void AppendFile(string fileName, string password = null)
		{
			using (FileStream input = File.OpenRead(fileName))
			{
				this.AppendFile(input, password);
			}
		}

		/// <summary>Merges two or more PDF files.</summary>
		/// <param name="outputFile">The output PDF file name.</param>
		/// <param name="inputFiles">The input PDF file names.</param>
		public static void MergeFiles(string outputFile, params string[] inputFiles)
		{
			// An empty list is rejected before any output file is created.
			if (inputFiles == null || inputFiles.Length == 0)
			{
				throw new ArgumentException("inputFiles cannot be null or empty");
			}

			PdfMerger pdfMerger = new PdfMerger();

			// Files are appended in argument order, so the first input's pages come first and it
			// becomes the base document; no password is passed for any of them.
			for (int i = 0; i < inputFiles.Length; i++)
			{
				pdfMerger.AppendFile(inputFiles[i]);
			}

			pdfMerger.Save(outputFile);
		}

		/// <summary>Merges two or more PDF files.</summary>
		/// <param name="output">The output PDF stream.</param>
		/// <param name="input">The input PDF streams.</param>
		public static void MergeFiles(Stream output, params Stream[] input)
		{
			// The message names inputFiles, though it reports on the input stream array.
			if (input == null || input.Length == 0)
			{
				throw new ArgumentException("inputFiles cannot be null or empty");
			}

			PdfMerger pdfMerger = new PdfMerger();

			for (int i = 0; i < input.Length; i++)
			{
				pdfMerger.AppendFile(input[i]);
			}

			pdfMerger.Save(output);
		}

		/// <summary>Saves the merged document to a stream.</summary>
		/// <param name="output">Output stream.</param>
		/// <param name="securityHandler">Optional security handler used to encrypt the output.</param>
		/// <param name="enableObjectCompression">Whether objects are compressed.</param>
		public void Save(Stream output, PdfSecurityHandler securityHandler = null, bool enableObjectCompression = false)
		{
			// random ID
			System.Random rnd = _pdfFile.EditToolbar();
			// The same 16 random bytes serve as both halves of the file ID passed to ClearPlugin
			// and, when encrypting, as the handler's ConnectDrive.
			byte[] iDBytes = new byte[16];
			rnd.NextBytes(iDBytes);

			PdfCosDictionary names = this.BuildNamesDictionary();

			// The Names entry is replaced only when at least one name tree was collected;
			// otherwise whatever the first file had is left untouched.
			if (names.JoinResource.Count != 0)
			{
				_pdfFile.UncheckAssembly[PdfNames.Names] = names;
			}

			// encrypt if needed
			if (securityHandler != null)
			{
				// file ID for encryption (required)
				securityHandler.ConnectDrive = iDBytes;
				// ConnectDrive must hold the ID before InsertCommand runs.
				securityHandler.InsertCommand();
			}

			_pdfFile.ClearPlugin(output, iDBytes, iDBytes, securityHandler, enableObjectCompression, rnd.Next());
		}

		/// <summary>Appends a merge file.</summary>
		/// <param name="input">input stream.</param>
		/// <param name="password">Input file password.</param>
		public void AppendFile(Stream input, string password = null)
		{
			// Wraps the stream, with its password, in a PdfFileEx so the PdfFileEx overload does
			// all merge work for every input source.
			PdfFileEx pdfFile = new PdfFileEx(input, password);
			this.AppendFile(pdfFile);
		}

		/// <summary>Appends a merge file.</summary>
		/// <param name="pdfFile">the input pdf file.</param>
		public void AppendFile(PdfFileEx pdfFile)
		{
			// The first file becomes the base and is only restructured; every later file goes
			// through the merge steps.
			if (_pdfFile == null)
			{
				_pdfFile = pdfFile;

				PdfCosDictionary pages = _pdfFile.UncheckAssembly[PdfNames.Pages] as PdfCosDictionary;

				// A new root node is put above the first file's page tree so that later trees can
				// be added beside it as siblings. If the first file has 3 pages, the root gets
				// Count 3 and Kids holding the old root.
				PdfCosDictionaryContainer parent = new PdfCosDictionaryContainer();
				parent[PdfNames.Type] = PdfNames.Pages;
				parent[PdfNames.Count] = new PdfCosNumber(pages.HideIcon(PdfNames.Count, 0));

				PdfCosArray kids = new PdfCosArray();
				kids.Add(pages);
				parent[PdfNames.Kids] = kids;

				// Wraps every leaf page of the first file in graphics-state brackets, as
				// MergePages does for later files, so all pages get the same treatment.
				RegisterView(pages, null, null);

				pages[PdfNames.Parent] = parent;
				_pdfFile.UncheckAssembly[PdfNames.Pages] = parent;

				PdfCosDictionary names = _pdfFile.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;
				// The first file's own name trees go into the accumulators first, which keeps its
				// entries ahead of later files' entries.
				this.MergeNameTree(_destsMerger, names, PdfNames.Dests);
				this.MergeNameTree(_javaScriptMerger, names, PdfNames.JavaScript);
				this.MergeNameTree(_embeddedFilesMerger, names, PdfNames.EmbeddedFiles);
			}
			else
			{
				// Pages, outlines and optional content come from the new file's Pages, Outlines
				// and OCProperties entries, and each step edits the base file's objects directly.
				this.MergePages(_pdfFile, pdfFile);
				this.MergeOutlines(_pdfFile, pdfFile);
				this.MergeOptionalContent(_pdfFile, pdfFile);

				PdfCosDictionary names = pdfFile.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;
				this.MergeNameTree(_destsMerger, names, PdfNames.Dests);
				this.MergeNameTree(_javaScriptMerger, names, PdfNames.JavaScript);
				this.MergeNameTree(_embeddedFilesMerger, names, PdfNames.EmbeddedFiles);

				// merge fields
				this.MergeFields(_pdfFile, pdfFile);
			}
		}

		/// <summary>
		/// Adds the incoming file's whole page tree as one more kid of the base root. With 3 pages
		/// already merged and 5 incoming, the root Count becomes 8 and Kids gains the incoming
		/// root.
		/// </summary>
		private void MergePages(PdfFile front, PdfFile file)
		{
			PdfCosDictionary p1 = front.UncheckAssembly[PdfNames.Pages] as PdfCosDictionary;
			PdfCosDictionary p2 = file.UncheckAssembly[PdfNames.Pages] as PdfCosDictionary;

			RegisterView(p2, null, null);

			// update front count;
			int count1 = p1.HideIcon(PdfNames.Count, 0);
			int count2 = p2.HideIcon(PdfNames.Count, 0);

			count1 += count2;

			p1[PdfNames.Count] = new PdfCosNumber(count1);
			// CleanServer.UncheckOptions gets the same total, keeping it in step with the root
			// Count.
			front.CleanServer.UncheckOptions = count1;

			(p1[PdfNames.Kids] as PdfCosArray).Add(p2);
			// The Parent link makes the incoming root a proper child of the shared root.
			p2[PdfNames.Parent] = p1;
		}

		/// <summary>
		/// Walks a page tree depth-first, passing MediaBox and CropBox down from parent nodes. A
		/// node's own box replaces the one it inherited, and every node without Kids is treated as
		/// a page.
		/// </summary>
		internal static void RegisterView(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			if (page == null)
			{
				return;
			}

			if (page[PdfNames.MediaBox] != null)
			{
				mediaBox = page[PdfNames.MediaBox] as PdfCosArray;
			}

			if (page[PdfNames.CropBox] != null)
			{
				cropBox = page[PdfNames.CropBox] as PdfCosArray;
			}

			// Each kid gets the boxes found so far; a null kid ends that branch at once.
			PdfCosArray kids = page[PdfNames.Kids] as PdfCosArray;
			if (kids != null)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					RegisterView(kids[i] as PdfCosDictionary, mediaBox, cropBox);
				}
			}
			else
			{
				ExtractResource(page, mediaBox, cropBox);
			}
		}

		/// <summary>
		/// Brackets a page's content with PDF save and restore operators (q at the start, Q at the
		/// end), so that graphics state set by one page's content ends inside its own brackets.
		/// </summary>
		internal static void ExtractResource(PdfCosDictionary page, PdfCosArray mediaBox, PdfCosArray cropBox)
		{
			PdfCosArray content = page[PdfNames.Contents] as PdfCosArray;
			// A single content stream, or none, is first turned into an array so streams can be
			// inserted before and after it.
			if (content == null)
			{
				content = new PdfCosArray();
				PdfCosStream oldContent = page[PdfNames.Contents] as PdfCosStream;
				if (oldContent != null)
				{
					content.Add(oldContent);
				}

				page[PdfNames.Contents] = content;
			}

			PdfCosStream startContent = new PdfCosStream();
			startContent.InternalStream = new PdfBlockStream();
			ControlFactory.UnregisterClient(startContent.InternalStream, " q\n");
			content.Insert(0, startContent);

			PdfCosStream finishContent = new PdfCosStream();
			finishContent.InternalStream = new PdfBlockStream();
			ControlFactory.UnregisterClient(finishContent.InternalStream, " Q\n");
			// The crop box wins over the media box when both are known, and the finishing stream
			// is passed that rectangle through HideRegistry.
			PdfStandardRectangle rect = new PdfStandardRectangle(cropBox != null ? cropBox : mediaBox);
			ControlFactory.HideRegistry(finishContent, rect);
			content.Add(finishContent);
		}

		/// <summary>
		/// Joins the incoming outline's top-level items onto the end of the base outline's item
		/// chain.
		/// </summary>
		private void MergeOutlines(PdfFile frontFile, PdfFile file)
		{
			PdfCosDictionary p1 = frontFile.UncheckAssembly[PdfNames.Outlines] as PdfCosDictionary;
			PdfCosDictionary p2 = file.UncheckAssembly[PdfNames.Outlines] as PdfCosDictionary;

			if (p1 == null)
			{
				// With no base outline, the incoming one is adopted whole; that may be null if
				// neither file has one.
				frontFile.UncheckAssembly[PdfNames.Outlines] = p2;
				return;
			}

			if (p2 != null)
			{
				PdfCosDictionary last = p1[PdfNames.Last] as PdfCosDictionary;
				if (last == null)
				{
					frontFile.UncheckAssembly[PdfNames.Outlines] = p2;
					return;
				}

				// Only an incoming outline with a First item is spliced in. The counts are summed,
				// so 2 and 3 give 5.
				PdfCosDictionary p2First = p2[PdfNames.First] as PdfCosDictionary;
				if (p2First != null)
				{
					int count1 = p1.HideIcon(PdfNames.Count, 0);
					int count2 = p2.HideIcon(PdfNames.Count, 0);

					count1 += count2;
					p1[PdfNames.Count] = new PdfCosNumber(count1);

					last[PdfNames.Next] = p2First;
					p2First[PdfNames.Prev] = last;
					p1[PdfNames.Last] = p2[PdfNames.Last];

					// Every incoming top-level item, found through Next links, is given the base
					// outline as Parent so the joined chain has one owner.
					while (p2First != null)
					{
						p2First[PdfNames.Parent] = p1;
						p2First = p2First[PdfNames.Next] as PdfCosDictionary;
					}
				}
			}
		}

		/// <summary>
		/// Adopts the incoming OCProperties whole when the base has none. Otherwise the OCGs and
		/// Configs arrays are joined, and the default configurations in D are merged entry by
		/// entry.
		/// </summary>
		private void MergeOptionalContent(PdfFile frontFile, PdfFile file)
		{
			PdfCosDictionary p1 = frontFile.UncheckAssembly[PdfNames.OCProperties] as PdfCosDictionary;
			PdfCosDictionary p2 = file.UncheckAssembly[PdfNames.OCProperties] as PdfCosDictionary;

			if (p2 != null)
			{
				if (p1 == null)
				{
					frontFile.UncheckAssembly[PdfNames.OCProperties] = p2;
					return;
				}

				PdfCosArray ocGsListFront = p1[PdfNames.OCGs] as PdfCosArray;
				PdfCosArray ocGsList = p2[PdfNames.OCGs] as PdfCosArray;
				if (ocGsList != null)
				{
					if (ocGsListFront == null)
					{
						p1[PdfNames.OCGs] = ocGsList;
					}
					else
					{
						ocGsListFront.AddRange(ocGsList);
					}
				}

				PdfCosDictionary df = p1[PdfNames.D] as PdfCosDictionary;
				PdfCosDictionary d = p2[PdfNames.D] as PdfCosDictionary;
				if (d != null)
				{
					if (df == null)
					{
						p1[PdfNames.D] = d;
					}
					else
					{
						this.MergeOptionalContentConfig(df, d);
					}
				}

				PdfCosArray cg = p1[PdfNames.Configs] as PdfCosArray;
				PdfCosArray c = p2[PdfNames.Configs] as PdfCosArray;
				if (c != null)
				{
					if (cg == null)
					{
						p1[PdfNames.Configs] = c;
					}
					else
					{
						cg.AddRange(c);
					}
				}
			}
		}

		/// <summary>
		/// Single-valued entries keep the base value when it exists. Array entries such as ON, OFF,
		/// Order and Locked are joined, base items first.
		/// </summary>
		private void MergeOptionalContentConfig(PdfCosDictionary v1, PdfCosDictionary v2)
		{
			this.MergeEntry(v1, v2, PdfNames.Name);
			this.MergeEntry(v1, v2, PdfNames.Creator);
			this.MergeEntry(v1, v2, PdfNames.BaseState);
			this.MergeArrayEntry(v1, v2, PdfNames.ON);
			this.MergeArrayEntry(v1, v2, PdfNames.OFF);
			this.MergeEntry(v1, v2, PdfNames.Intent);
			this.MergeArrayEntry(v1, v2, PdfNames.AS);
			this.MergeArrayEntry(v1, v2, PdfNames.Order);
			this.MergeEntry(v1, v2, PdfNames.ListMode);
			this.MergeArrayEntry(v1, v2, PdfNames.RBGroups);
			this.MergeArrayEntry(v1, v2, PdfNames.Locked);
		}

		/// <summary>
		/// Copies the entry from v2 only when v1 lacks it; an existing v1 value is never
		/// overwritten.
		/// </summary>
		private void MergeEntry(PdfCosDictionary v1, PdfCosDictionary v2, PdfCosName name)
		{
			PdfCosObject v1Dict = v1[name];
			PdfCosObject v2Dict = v2[name];
			if (v2Dict != null)
			{
				if (v1Dict == null)
				{
					v1[name] = v2Dict;
				}
			}
		}

		/// <summary>
		/// When both hold arrays, v2's items are appended to v1's array in place; an entry in
		/// either that is not an array is treated as absent.
		/// </summary>
		private void MergeArrayEntry(PdfCosDictionary v1, PdfCosDictionary v2, PdfCosName name)
		{
			PdfCosArray v1Dict = v1[name] as PdfCosArray;
			PdfCosArray v2Dict = v2[name] as PdfCosArray;
			if (v2Dict != null)
			{
				if (v1Dict == null)
				{
					v1[name] = v2Dict;
				}
				else
				{
					v1Dict.AddRange(v2Dict);
				}
			}
		}

		/// <summary>
		/// A missing Names dictionary or a missing key leaves the accumulator unchanged. Otherwise
		/// the source tree is wrapped, SelectBitmap is called on it, and it is handed to the
		/// accumulator with HideRegistry.
		/// </summary>
		private void MergeNameTree(MethodSerializer dst, PdfCosDictionary names, PdfCosName key)
		{
			if (names != null)
			{
				PdfCosDictionary srcDests = names[key] as PdfCosDictionary;
				if (srcDests != null)
				{
					MethodSerializer srcTree = new MethodSerializer(srcDests);
					srcTree.SelectBitmap();

					dst.HideRegistry(srcTree);
				}
			}
		}

		private PdfCosDictionary BuildNamesDictionary()
		{
			PdfCosDictionary names = new PdfCosDictionary();

			// Trees for which BatchBuildDrive returns false are finished with UnregisterStub and
			// ReduceComponent(32) before their UnregisterClient result is stored under the
			// matching key. The other trees are left out, so the returned dictionary may be empty.
			if (!_destsMerger.BatchBuildDrive())
			{
				_destsMerger.UnregisterStub();
				_destsMerger.ReduceComponent(32);

				names[PdfNames.Dests] = _destsMerger.UnregisterClient;
			}

			if (!_javaScriptMerger.BatchBuildDrive())
			{
				_javaScriptMerger.UnregisterStub();
				_javaScriptMerger.ReduceComponent(32);

				names[PdfNames.JavaScript] = _javaScriptMerger.UnregisterClient;
			}

			if (!_embeddedFilesMerger.BatchBuildDrive())
			{
				_embeddedFilesMerger.UnregisterStub();
				_embeddedFilesMerger.ReduceComponent(32);

				names[PdfNames.EmbeddedFiles] = _embeddedFilesMerger.UnregisterClient;
			}

			return names;
		}

		// merge fields
		private void MergeFields(PdfFile frontFile, PdfFile file)
		{
			// Adopts the incoming AcroForm whole when the base has none. Otherwise each top-level
			// incoming field is merged into the base Fields array, which is created if it is
			// missing.
			PdfCosDictionary frontAcroForm = frontFile.UncheckAssembly[PdfNames.AcroForm] as PdfCosDictionary;
			PdfCosDictionary acroForm = file.UncheckAssembly[PdfNames.AcroForm] as PdfCosDictionary;

			if (acroForm != null)
			{
				if (frontAcroForm == null)
				{
					frontFile.UncheckAssembly[PdfNames.AcroForm] = acroForm;
					return;
				}

				PdfCosArray frontField = frontAcroForm[PdfNames.Fields] as PdfCosArray;
				if (frontField == null)
				{
					frontField = new PdfCosArray();
					frontAcroForm[PdfNames.Fields] = frontField;
				}

				PdfCosArray field = acroForm[PdfNames.Fields] as PdfCosArray;
				if (field != null)
				{
					if (field.Length > 0)
					{
						for (int i = 0; i < field.Length; i++)
						{
							this.MergeField(field[i] as PdfCosDictionary, frontField);
						}
					}
				}
			}
		}

		/// <summary>
		/// Merges field v1 into the field list v2 by its T name. A field with no name, or with a
		/// name not found in v2, is appended. On a match, if both fields have Kids, the kids are
		/// merged recursively by the same rule. Otherwise the side or sides without Kids are
		/// converted by XmlFileSerializer.ConnectDatabase and ReplaceAnnotationWithKid, and v1's
		/// kids are then appended to v2's.
		/// </summary>
		private void MergeField(PdfCosDictionary v1, PdfCosArray v2)
		{
			if (v1 == null)
			{
				return;
			}

			string name = v1.GetKeyValueAsString(PdfNames.T, "");
			if (name == "")
			{
				v2.Add(v1);
				return;
			}

			bool exist = false;
			// The search stops at the first entry with the same T name, so later duplicates in v2
			// are never checked.
			for (int i = 0; i < v2.Length; i++)
			{
				PdfCosDictionary v2Dict = v2[i] as PdfCosDictionary;
				if (v2Dict.GetKeyValueAsString(PdfNames.T, "") == name)
				{
					PdfCosArray v1Kids = v1[PdfNames.Kids] as PdfCosArray;
					PdfCosArray v2Kids = v2Dict[PdfNames.Kids] as PdfCosArray;

					if ((v1Kids != null) && (v2Kids != null))
					{
						for (int j = 0; j < v1Kids.Length; j++)
						{
							this.MergeField(v1Kids[j] as PdfCosDictionary, v2Kids);
						}
					}
					else
					{
						if ((v1Kids == null) && (v2Kids == null))
						{
							PdfCosDictionary v2Kid = XmlFileSerializer.ConnectDatabase(v2Dict);
							this.ReplaceAnnotationWithKid(v2Dict);

							PdfCosDictionary v1Kid = XmlFileSerializer.ConnectDatabase(v1);
							this.ReplaceAnnotationWithKid(v1);

							// The kids arrays are read again after conversion, because the Kids
							// arrays the conversion left on each field are what get joined.
							v1Kids = v1[PdfNames.Kids] as PdfCosArray;
							v2Kids = v2Dict[PdfNames.Kids] as PdfCosArray;

							v2Kids.AddRange(v1Kids);
						}
						else
						{
							if ((v1Kids == null) && (v2Kids != null))
							{
								XmlFileSerializer.ConnectDatabase(v1);
								this.ReplaceAnnotationWithKid(v1);

								v1Kids = v1[PdfNames.Kids] as PdfCosArray;
								v2Kids.AddRange(v1Kids);
							}
							else
							{
								PdfCosDictionary v2Kid = XmlFileSerializer.ConnectDatabase(v2Dict);
								this.ReplaceAnnotationWithKid(v2Dict);

								v2Kids = v2Dict[PdfNames.Kids] as PdfCosArray;
								v2Kids.AddRange(v1Kids);
							}
						}
					}

					exist = true;
					break;
				}
			}

			if (!exist)
			{
				v2.Add(v1);
			}
		}

		/// <summary>
		/// Expects field to already hold a non-empty Kids array. The first kid's P page is read,
		/// and on that page the Annots entry equal (==) to the field is replaced by the kid, only
		/// the first such match. A page with no Annots gets an empty array, and nothing is
		/// replaced.
		/// </summary>
		private void ReplaceAnnotationWithKid(PdfCosDictionary field)
		{
			PdfCosDictionary kid = (field[PdfNames.Kids] as PdfCosArray)[0] as PdfCosDictionary;
			PdfCosDictionary page = kid[PdfNames.P] as PdfCosDictionary;

			if (page != null)
			{
				PdfCosArray annots = page[PdfNames.Annots] as PdfCosArray;
				if (annots == null)
				{
					annots = new PdfCosArray();
					page[PdfNames.Annots] = annots;
				}

				for (int i = 0; i < annots.Length; i++)
				{
					if (annots[i] == field)
					{
						annots[i] = kid;

						break;
					}
				}
			}
		}
	}
}
