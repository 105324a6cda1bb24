using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Xamarin.Android;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents pdf portfolio (PDF collection).
	/// </summary>
	public class PdfPortfolio : PdfDocument
	{
		//collection dictionary
		private ProjectInfo collection;
		//cover page dictionary
		private MivaFen.Core.Cos.PdfCosDictionary coverDictionary;
		//backing store for CoverPage property
		private PdfPage coverPage;
		//backing store for VersionExtension property
		private MivaFen.PdfVersionExtension versionExtension;
		//collection portfolio items
		private PdfPortfolioItemCollection items;

		/// <summary>
		/// Initializes new instance of PdfPortfolio class.
		/// </summary>
		public PdfPortfolio()
			: base()
		{
			//create new version cache
			pdfFile = new Core.PdfFile();

			//init internal data structures to denote empty pdf file
			InitDocument(pdfFile);
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolio class with existing pdf file.
		/// </summary>
		/// <param name="fileName">The name of existing pdf file.</param>
		/// <exception cref="ArgumentException">Can be thrown when version cache can not be retrieved from the file.</exception>
		public PdfPortfolio(string fileName)
			: base()
		{
			//open file
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

			try
			{
				//create version cache from the stream
				pdfFile = new Core.PdfFile(stream, null, null);
				//init internal data structures to denote document pages
				InitDocument(pdfFile);

				//close file
				stream.Close();
			}
			finally
			{
				if (stream != null)
					((IDisposable)stream).Dispose();
			}
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolio class with existing pdf file.
		/// </summary>
		/// <param name="fileName">The name of existing pdf file.</param>
		/// <param name="password">The user or owner document password.</param>
		/// <exception cref="ArgumentException">Can be thrown when version cache can not be retrieved from the file.</exception>
		public PdfPortfolio(string fileName, string password)
			: base()
		{
			//open file
			FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

			try
			{
				//create version cache from the stream
				pdfFile = new Core.PdfFile(stream, password, null);
				//init internal data structures to denote document pages
				InitDocument(pdfFile);

				//close file
				stream.Close();
			}
			finally
			{
				if (stream != null)
					((IDisposable)stream).Dispose();
			}
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolio class with existing pdf file loaded in memory stream.
		/// </summary>
		/// <param name="stream">The stream with pdf file loaded.</param>
		/// <exception cref="ArgumentException">Can be thrown when version cache can not be retrieved from the file.</exception>
		public PdfPortfolio(Stream stream)
			: this(stream, null)
		{
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolio class with existing pdf file loaded in memory stream.
		/// </summary>
		/// <param name="stream">The stream with pdf file loaded.</param>
		/// <param name="password">The user or owner document password.</param>
		/// <exception cref="ArgumentException">Can be thrown when version cache can not be retrieved from the file.</exception>
		public PdfPortfolio(Stream stream, string password)
			: base()
		{
			//create version cache from the stream
			pdfFile = new Core.PdfFile(stream, password, null);
			//init internal data structures to denote document pages
			InitDocument(pdfFile);
		}

		/// <summary>
		/// Initializes new instance of PdfPortfolio class.
		/// </summary>
		/// <param name="file">The existing version cache.</param>
		internal PdfPortfolio(MivaFen.Core.PdfFile file)
			: base()
		{
			//init internal data structures to denote document pages
			InitDocument(file);
		}

		/// <summary>
		/// Initalizes internal data structures.
		/// </summary>
		/// <param name="file">The version cache.</param>
		protected override void InitDocument(MivaFen.Core.PdfFile file)
		{
			// set version cache
			this.pdfFile = file;

			//init base class
			base.InitDocument(file);

			// Runs after base.InitDocument, so these two 16-byte identifiers are the ones Save
			// writes out.
			Random rand = new Random();
			//first document identifier is random
			id1 = new byte[16];
			rand.NextBytes(id1);
			//second document identifier is a copy of the first one
			id2 = new byte[16];
			// After this copy id2 holds the same bytes as id1.
			Buffer.BlockCopy(id1, 0, id2, 0, 16);

			// Level 3 extension on base version 1.7. Assigning through the property also writes
			// the extension entries into the catalog.
			PdfVersionExtension ext = new PdfVersionExtension();
			ext.Level = 3;
			ext.PdfVersion = PdfVersion.Version17;
			this.VersionExtension = ext;

			// The document opens with the attachments panel, and any existing Perms entry is
			// removed.
			file.AttachAspect[PdfNames.PageMode] = PdfNames.UseAttachments;
			file.AttachAspect[PdfNames.Perms] = null;

			// Order matters. ExtractCoverPage reads SortCommand.FormatForm, so SortCommand may
			// only be cleared after the cover page is taken.
			ExtractCoverPage();
			ExtractItems();
			pdfFile.SortCommand = null;
		}

		//extracts cover page
		private void ExtractCoverPage()
		{
			//get pages container dictionary
			MivaFen.Core.Cos.PdfCosDictionary pagesDictionary = this.pdfFile.AttachAspect[PdfNames.Pages] as PdfCosDictionary;
			//create container if it does not exists
			if (pagesDictionary == null)
			{
				// Files without a pages container get an empty one, so a cover page can be
				// attached below.
				pagesDictionary = new PdfCosDictionaryContainer();
				pagesDictionary[PdfNames.Type] = PdfNames.Pages;
				this.pdfFile.AttachAspect[PdfNames.Pages] = pagesDictionary;
			}

			// Reads an integer entry, with 0 when it is absent. Zero means there is no existing
			// page, so a blank cover page is built.
			int partition = pagesDictionary.PublishPartition(FunctionResolver.OpenNode(14248), 0);
			//pages container does not have childern
			if (partition == 0)
			{
				// Count is 1 because the new container holds only the cover page.
				pagesDictionary[PdfNames.Count] = new PdfCosNumber(1);

				//kids arrray
				MivaFen.Core.Cos.PdfCosArray kids = new MivaFen.Core.Cos.PdfCosArray();
				pagesDictionary[PdfNames.Kids] = kids;

				MivaFen.Core.Cos.PdfCosDictionary pageDictionary = new PdfCosDictionaryContainer();
				pageDictionary[PdfNames.Type] = PdfNames.Page;
				// 612 x 792 points is 8.5 x 11 inches at 72 points per inch.
				pageDictionary[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
				pageDictionary[PdfNames.Resources] = new PdfCosDictionary();
				// The back-reference is needed: coverDictionary is read from this Parent entry
				// below.
				pageDictionary[PdfNames.Parent] = pagesDictionary;

				kids.Add(pageDictionary);

				coverPage = new PdfPage(pageDictionary, 3, true, true);
			}
			//first child must be cover page
			else
			{
				// The first page of an existing file is taken as the cover page. This needs
				// SortCommand still set.
				coverPage = new PdfPage(pdfFile.SortCommand.FormatForm[0], 3, true, true);
			}

			//get pages container dictionary from cover page dictionary
			coverDictionary = coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
		}

		//extracts portfolio items
		private void ExtractItems()
		{
			//get existing nodes
			items = new PdfPortfolioItemCollection(pdfFile.AttachAspect);

			MivaFen.Core.Cos.PdfCosDictionary collDictionary = pdfFile.AttachAspect[PdfNames.Collection] as PdfCosDictionary;
			if (collDictionary != null)
			{
				// An existing collection dictionary is wrapped as is, so its entries are kept.
				collection = new ProjectInfo(collDictionary);

				//try and find startup document item
				string itemStr = collection.ExtractDisk.NavigateControl(FunctionResolver.OpenNode(23570), "");
				// An empty string means the collection names no startup file.
				if (itemStr != "")
				{
					// OpenNode holds name/value pairs, with names at even indexes, so i / 2 is the
					// item index. For example, i = 4 is item 2.
					for (int i = 0; i < items.OpenNode.Length; i += 2)
					{
						MivaFen.Core.Cos.PdfCosString item = items.OpenNode[i] as PdfCosString;
						if (item != null)
						{
							if (item.Value == itemStr)
							{
								// The loop does not stop at a match. If several names are equal,
								// the last matching item becomes the startup document.
								collection.RebuildToolbar = items[i / 2];
							}
						}
					}
				}

				//detect folders
				if (collection.SplitTextFile != null)
				{
					for (int i = 0; i < items.OpenNode.Length; i += 2)
					{
						MivaFen.Core.Cos.PdfCosString item = items.OpenNode[i] as PdfCosString;
						if (item != null)
						{
							string itemVal = item.Value;
							//opening folder id delimiter
							int sqbrOpen = itemVal.IndexOf(FunctionResolver.OpenNode(25674));
							//closing folder id delimiter
							int sqbrClose = itemVal.IndexOf(FunctionResolver.OpenNode(25677));
							//expected format: folder id between the delimiters
							if ((sqbrOpen != -1) && (sqbrClose != -1) && (sqbrOpen < (sqbrClose - 1)))
							{
								string idStr = itemVal.Substring(sqbrOpen + 1, sqbrClose - sqbrOpen - 1);
								int id = -1;
								//try to parse folder id from compound value
								if (Int32.TryParse(idStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
								{
									// An id that no folder carries yields null, so the item stays
									// outside any folder. A name that does not parse leaves Folder
									// untouched.
									items[i / 2].Folder = collection.SplitTextFile.RemoveStream(id);
								}
							}
						}
					}
				}
			}
			//no collection exists, create it
			else
			{
				// A document without a collection gets one in Details mode, registered in the
				// catalog so it is saved.
				collection = new ProjectInfo();
				collection.EnableMenu = PdfPortfolioDisplayMode.Details;
				pdfFile.AttachAspect[PdfNames.Collection] = collection.ExtractDisk;
			}
		}

		/// <summary>
		/// Gets or sets pdf portfolio cover page (first page in the document).
		/// </summary>
		public PdfPage CoverPage
		{
			get
			{
				return coverPage;
			}
			set
			{
				// Null is rejected before the Kids array is touched, so a failed assignment leaves
				// the pages container unchanged.
				if (value == null) throw new ArgumentNullException(FunctionResolver.OpenNode(25680));

				//unregister cover page from pages container
				MivaFen.Core.Cos.PdfCosArray kids = coverDictionary[PdfNames.Kids] as PdfCosArray;
				// The old page is removed and the new one inserted at index 0. This keeps the
				// cover page as the first child, which the loading code relies on, and keeps the
				// Kids length when the old page was present.
				kids.Remove(coverPage.CosDictionary);
				//change the cove page
				coverPage = value;
				//register cover page in the pages container
				kids.Insert(0, coverPage.CosDictionary);
				//update parent
				coverPage.CosDictionary[PdfNames.Parent] = coverDictionary;
			}
		}

		/// <summary>
		/// Gets or sets version of pdf specification implemented in the pdf document.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Value assigned to the property can not denote unknown pdf version.</exception>
		public PdfVersion PdfVersion
		{
			get
			{
				PdfVersion pdfVersion = PdfVersion.Unknown;

				//try and convert string into pdf version format
				string versionStr = FindSolution.AttachAspect.NavigateControl(FunctionResolver.OpenNode(25729), "");
				// Only four-character strings are recognised. Any other value gives Unknown.
				if (versionStr != null)
				{
					int versionStrLength = versionStr.Length;
					if (versionStrLength == 4)
					{
						// The last character picks the single candidate, and the full string must
						// still match it exactly.
						switch (versionStr[3])
						{
							case '0':
								{
									if (versionStr == FunctionResolver.OpenNode(1476))
										pdfVersion = PdfVersion.Version10;
								}
								break;
							case '1':
								{
									if (versionStr == FunctionResolver.OpenNode(1485))
										pdfVersion = PdfVersion.Version11;
								}
								break;
							case '2':
								{
									if (versionStr == FunctionResolver.OpenNode(1494))
										pdfVersion = PdfVersion.Version12;
								}
								break;
							case '3':
								{
									if (versionStr == FunctionResolver.OpenNode(1503))
										pdfVersion = PdfVersion.Version13;
								}
								break;
							case '4':
								{
									if (versionStr == FunctionResolver.OpenNode(1512))
										pdfVersion = PdfVersion.Version14;
								}
								break;
							case '5':
								{
									if (versionStr == FunctionResolver.OpenNode(1521))
										pdfVersion = PdfVersion.Version15;
								}
								break;
							case '6':
								{
									if (versionStr == FunctionResolver.OpenNode(1530))
										pdfVersion = PdfVersion.Version16;
								}
								break;
							case '7':
								{
									if (versionStr == FunctionResolver.OpenNode(1539))
										pdfVersion = PdfVersion.Version17;
								}
								break;

						}
					}
				}

				return pdfVersion;
			}
			set
			{
				// Unknown cannot be written, because it has no version string.
				if (value == PdfVersion.Unknown) throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(1548), FunctionResolver.OpenNode(1569));

				//convert pdf version into string
				string versionStr = FunctionResolver.OpenNode(1512);
				switch (value)
				{
					case PdfVersion.Version10:
						versionStr = FunctionResolver.OpenNode(1476);
						break;
					case PdfVersion.Version11:
						versionStr = FunctionResolver.OpenNode(1485);
						break;
					case PdfVersion.Version12:
						versionStr = FunctionResolver.OpenNode(1494);
						break;
					case PdfVersion.Version13:
						versionStr = FunctionResolver.OpenNode(1503);
						break;
					case PdfVersion.Version14:
						versionStr = FunctionResolver.OpenNode(1512);
						break;
					case PdfVersion.Version15:
						versionStr = FunctionResolver.OpenNode(1521);
						break;
					case PdfVersion.Version16:
						versionStr = FunctionResolver.OpenNode(1530);
						break;
					case PdfVersion.Version17:
						versionStr = FunctionResolver.OpenNode(1539);
						break;
				}

				//update version entry
				FindSolution.AttachAspect[PdfNames.Version] = new PdfCosName(versionStr);
			}
		}

		/// <summary>
		/// Gets or sets version of pdf specification implemented by additional levels in the pdf document.
		/// </summary>
		public PdfVersionExtension VersionExtension
		{
			get
			{
				return versionExtension;
			}
			set
			{
				// Comparison is by reference. Assigning the same instance again does nothing.
				if (this.versionExtension != value)
				{
					this.versionExtension = value;
					if (versionExtension != null)
					{
						MivaFen.Core.Cos.PdfCosDictionary extensionsDictionary = FindSolution.AttachAspect[PdfNames.Extensions] as PdfCosDictionary;
						if (extensionsDictionary == null)
						{
							extensionsDictionary = new PdfCosDictionary();
							FindSolution.AttachAspect[PdfNames.Extensions] = extensionsDictionary;
						}
						MivaFen.Core.Cos.PdfCosDictionary adbeExtensionsDictionary = extensionsDictionary[PdfNames.ADBE] as PdfCosDictionary;
						if (adbeExtensionsDictionary == null)
						{
							// With no existing ADBE entry, the extension's own dictionary is
							// stored in the catalog.
							extensionsDictionary[PdfNames.ADBE] = versionExtension.NavigateMenuItem;
						}
						else
						{
							// With an existing ADBE dictionary, only these two entries are
							// overwritten and any others are kept.
							adbeExtensionsDictionary[PdfNames.ExtensionLevel] = versionExtension.NavigateMenuItem[PdfNames.ExtensionLevel];
							adbeExtensionsDictionary[PdfNames.BaseVersion] = versionExtension.NavigateMenuItem[PdfNames.BaseVersion];
						}

					}
					else
					{
						MivaFen.Core.Cos.PdfCosDictionary extensionsDictionary = FindSolution.AttachAspect[PdfNames.Extensions] as PdfCosDictionary;
						if (extensionsDictionary != null)
						{
							MivaFen.Core.Cos.PdfCosDictionary adbeExtensionsDictionary = extensionsDictionary[PdfNames.ADBE] as PdfCosDictionary;
							if (adbeExtensionsDictionary != null)
							{
								// Clearing removes only the two entries. The Extensions and ADBE
								// dictionaries stay in the catalog.
								adbeExtensionsDictionary[PdfNames.ExtensionLevel] = null;
								adbeExtensionsDictionary[PdfNames.BaseVersion] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets collection of portfolio items contained in the pdf portfolio.
		/// </summary>
		public PdfPortfolioItemCollection Items
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// Gets or sets type of display when pdf portfolio is opened.
		/// </summary>
		public PdfPortfolioDisplayMode DisplayMode
		{
			get
			{
				return collection.EnableMenu;
			}
			set
			{
				collection.EnableMenu = value;
			}
		}

		/// <summary>
		/// Gets or sets portfolio item (file) that is displayed when pdf portfolio is opened.
		/// </summary>
		public PdfPortfolioItem StartupDocument
		{
			get
			{
				return collection.RebuildToolbar;
			}
			set
			{
				collection.RebuildToolbar = value;
			}
		}

		/// <summary>
		/// Gets or sets the information about portfolio sort fields.
		/// </summary>
		public PdfPortfolioSortInformation SortInformation
		{
			get
			{
				return collection.NavigateRegistry;
			}
			set
			{
				collection.NavigateRegistry = value;
			}
		}

		/// <summary>
		/// Gets or sets global attribute definitions for portfolio items that were created outside of the pdf portfolio.
		/// </summary>
		public PdfPortfolioAttributeDefinitions AttributeDefinitions
		{
			get
			{
				return collection.RemoveStream;
			}
			set
			{
				collection.RemoveStream = value;
			}
		}

		/// <summary>
		/// Gets collection of pdf portfolio folders. Folders serve the purpose of organizing portfolio items in user specified hierarchy.
		/// </summary>
		public PdfPortfolioFolderCollection Folders
		{
			get
			{
				return collection.SplitTextFile.Folders;
			}
		}

		/// <summary>
		/// Update file attachment information.
		/// </summary>
		protected override void UpdateFileAttachments()
		{
			//update document folders
			if (collection.SplitTextFile != null)
			{
				// Folder ids are renumbered from 0 before item names are built, so the ids
				// embedded in names match the saved folders.
				int versionCache = 0;
				//assign sequential ids to the folder hierarchy
				collection.SplitTextFile.NavigateRegistry(ref versionCache);
			}

			if (items != null)
			{
				// With no items, nothing is written and any existing EmbeddedFiles entry is left
				// as it was.
				if (items.Count > 0)
				{
					MivaFen.Core.Cos.PdfCosDictionary namesDictionary = FindSolution.AttachAspect[PdfNames.Names] as PdfCosDictionary;
					if (namesDictionary == null)
					{
						namesDictionary = new PdfCosDictionary();
						FindSolution.AttachAspect[PdfNames.Names] = namesDictionary;
					}
					MivaFen.Core.Cos.PdfCosDictionary filesDictionary = namesDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
					if (filesDictionary == null)
					{
						filesDictionary = new PdfCosDictionaryContainer();
						namesDictionary[PdfNames.EmbeddedFiles] = filesDictionary;
					}

					//iterate through portfolio items
					for (int i = 0; i < items.OpenNode.Length; i += 2)
					{
						//item's folder
						string folderStr = "";
						// The compound name is opening delimiter, folder id, closing delimiter,
						// then file name. This is the form ExtractItems parses back.
						if (items[i / 2].Folder != null)
							folderStr = FunctionResolver.OpenNode(25674) + items[i / 2].Folder.EnableMenu.ToString() + FunctionResolver.OpenNode(25677);

						//new item's compound name
						MivaFen.Core.Cos.PdfCosString name = new PdfCosString(folderStr + items[i / 2].FileName);
						// The item and the pair array must hold the same name object.
						items[i / 2].ExtractDisk = name;
						items.OpenNode[i] = name;
						//update startup document too
						if (collection != null)
							if (collection.RebuildToolbar != null)
								if (items.OpenNode[i + 1] == collection.RebuildToolbar.QuoteSolution.NavigateMenuItem)
									collection.ExtractDisk[PdfNames.D] = name;
					}
					items.QuoteSolution();
					filesDictionary[PdfNames.Names] = items.OpenNode;
				}
			}
		}

		/// <summary>
		/// Saves document as a stream with optional data encryption and object compression.
		/// </summary>
		/// <param name="stream">The output stream.</param>
		/// <param name="securityHandler">Pdf security handler with encryption parameters or null.</param>
		/// <param name="enableObjectCompression">Enables object compression to reduce output file size. Pdf specification version 1.5 or higher must have been set in the document for object compression to be applied.</param>
		public override void Save(System.IO.Stream stream, MivaFen.Core.Security.PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			//generate random seed
			Random rand = pdfFile.FreeConfig();
			//update file attachments before saving the document
			this.UpdateFileAttachments();

			//now print
			pdfFile.DisconnectNetwork(stream, this.id1, this.id2, securityHandler, enableObjectCompression, rand.Next());
		}
	}
}
