/*
 * Wraps a PDF file as a portfolio. Every constructor ends in InitDocument, which sets file
 * identifiers, extension level 3 on PDF 1.7 and the UseAttachments page mode, then builds or
 * adopts a cover page and the collection dictionary. Embedded files sit in a
 * PdfPortfolioItemCollection whose flat name array alternates name strings and values, so item k
 * uses slots 2k and 2k+1. Folder membership is carried as a "<id>" prefix on each file name:
 * InitCollection decodes it on load, and UpdateFileAttachments, called from Save, renumbers the
 * folders and writes the prefix again.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Uwp;

namespace MivaFen.Portfolios
{
	public class PdfPortfolio : PdfDocument
	{
		private ProcessDictionary _pCollection;
		private PdfCosDictionary _pagesDict;
		private PdfPage _coverPage;
		private PdfVersionExtension _versionExtension;
		private PdfPortfolioItemCollection _items;

		public PdfPortfolio()
		{
			pdfFile = new PdfFile();
			InitDocument(pdfFile);
		}

		public PdfPortfolio(string fileName)
		{
			// The file is opened read-only with FileShare.Read, and the using block disposes the
			// stream as soon as InitDocument returns.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				pdfFile = new PdfFile(stream, null, null);
				InitDocument(pdfFile);
				stream.Close();
			}
		}

		public PdfPortfolio(string fileName, string password)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				pdfFile = new PdfFile(stream, password, null);
				InitDocument(pdfFile);
				stream.Close();
			}
		}

		public PdfPortfolio(Stream stream)
			: this(stream, null)
		{ 
		}

		/// <summary>
		/// Unlike the file-name overloads, this one leaves the stream open, so the caller still
		/// owns it.
		/// </summary>
		public PdfPortfolio(Stream stream, string password)
		{
			pdfFile = new PdfFile(stream, password, null);
			InitDocument(pdfFile);
		}

		internal PdfPortfolio(PdfFile file)
		{
			InitDocument(file);
		}

		protected override void InitDocument(PdfFile file)
		{
			pdfFile = file;
			base.InitDocument(file);
			System.Random byteGen = new System.Random();
			// id1 gets 16 random bytes and id2 starts as an identical copy; Save passes both to
			// the writer.
			id1 = new byte[16];
			byteGen.NextBytes(id1);

			id2 = new byte[16];
			System.Buffer.BlockCopy(id1, 0, id2, 0, 16);

			// Assigning through the property rather than the field makes its setter write the
			// extension entry into the catalog.
			VersionExtension = new PdfVersionExtension { Level = 3, PdfVersion = PdfVersion.Version17 };

			file.UncheckAssembly[PdfNames.PageMode] = PdfNames.UseAttachments;

			file.UncheckAssembly[PdfNames.Perms] = null;

			// InitCoverPage must run before CleanServer is set to null below, because its branch
			// for an existing page tree reads CleanServer.NavigateNode[0].
			InitCoverPage();

			InitCollection();

			pdfFile.CleanServer = null;
		}

		private void InitCoverPage()
		{
			PdfCosDictionary pagesDict = pdfFile.UncheckAssembly[PdfNames.Pages] as PdfCosDictionary;
			if (pagesDict == null)
			{
				pagesDict = new PdfCosDictionaryContainer();
				pagesDict[PdfNames.Type] = PdfNames.Pages;
				pdfFile.UncheckAssembly[PdfNames.Pages] = pagesDict;
			}

			// When HideIcon returns 0 for /Count, a one-page tree is built: Count 1 and a Kids
			// array holding a page with a 612 by 792 media box, empty resources and a Parent link
			// to the tree.
			if (pagesDict.HideIcon("/Count", 0) == 0)
			{
				pagesDict[PdfNames.Count] = new PdfCosNumber(1);

				PdfCosArray pagesArray = new PdfCosArray();
				pagesDict[PdfNames.Kids] = pagesArray;

				PdfCosDictionaryContainer pageDict = new PdfCosDictionaryContainer();
				pageDict[PdfNames.Type] = PdfNames.Page;
				pageDict[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
				pageDict[PdfNames.Resources] = new PdfCosDictionary();
				pageDict[PdfNames.Parent] = pagesDict;

				pagesArray.Add(pageDict);
				_coverPage = new PdfPage(pageDict, 3, true, true);
			}
			else
			{
				// Otherwise the first node of the existing tree becomes the cover page.
				_coverPage = new PdfPage(pdfFile.CleanServer.NavigateNode[0], 3, true, true);
			}

			// _pagesDict comes from the cover page's /Parent, not from the catalog lookup, and the
			// CoverPage setter relies on it.
			_pagesDict = _coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
		}


		private void InitCollection()
		{
			_items = new PdfPortfolioItemCollection(pdfFile.UncheckAssembly);

			PdfCosDictionary collectionDict = pdfFile.UncheckAssembly[PdfNames.Collection] as PdfCosDictionary;

			if (collectionDict != null)
			{
				_pCollection = new ProcessDictionary(collectionDict);

				// Each even slot of the name array is compared with the /D name; the loop does not
				// break, so if several items match, the last one becomes the startup document.
				string relName = _pCollection.RebuildActivity.JoinForm("/D", "");

				if (relName != "")
				{
					for (int i = 0; i < _items.UnregisterClient.Length; i += 2)
					{
						PdfCosString key = _items.UnregisterClient[i] as PdfCosString;
						if (key != null)
						{
							if (key.Value == relName)
							{
								_pCollection.ExtractResource = _items[i / 2];
							}
						}
					}
				}

				if (_pCollection.ClearStub != null)
				{

					// A name such as "<3>report.pdf" yields the substring "3", and FindFolder(3)
					// becomes the item's folder. Names missing either bracket, with nothing
					// between the brackets as in "<>a", or with a non-integer inside keep their
					// current folder.
					for (int i = 0; i < _items.UnregisterClient.Length; i += 2)
					{
						PdfCosString key = _items.UnregisterClient[i] as PdfCosString;
						if (key != null)
						{
							string fileName = key.Value;
							int fileOrder1 = fileName.IndexOf("<");
							int fileOrder2 = fileName.IndexOf(">");

							if (fileOrder1 != -1 && fileOrder2 != -1)
							{
								if (fileOrder1 < fileOrder2 - 1)
								{
									string order = fileName.Substring((fileOrder1 + 1), (fileOrder2 - fileOrder1 - 1));
									int currOrder = -1;
									if (Int32.TryParse(order, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out currOrder))
									{
										_items[i / 2].Folder = _pCollection.ClearStub.FindFolder(currOrder);
									}
								}
							}
						}
					}

					return;
				}
			}
			else
			{
				// With no /Collection in the catalog, a new collection is created in Details mode
				// and stored there.
				_pCollection = new ProcessDictionary();
				_pCollection.RegisterView = PdfPortfolioDisplayMode.Details;
				pdfFile.UncheckAssembly[PdfNames.Collection] = _pCollection.RebuildActivity;
			}

		}

		public PdfPage CoverPage
		{
			get
			{
				return _coverPage;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("CoverPage", "CoverPage cannot be null");
				}
				// The old cover dictionary leaves Kids and the new one goes in at index 0, so the
				// cover stays the first page; its Parent is pointed at the same pages dictionary.
				PdfCosArray kids = _pagesDict[PdfNames.Kids] as PdfCosArray;
				kids.Remove(_coverPage.CosDictionary);
				_coverPage = value;
				kids.Insert(0, _coverPage.CosDictionary);
				_coverPage.CosDictionary[PdfNames.Parent] = _pagesDict;
			}
		}

		public PdfVersion PdfVersion
		{
			get
			{
				PdfVersion result = PdfVersion.Unknown;
				// Only the exact names /1.0 through /1.7 are recognised; any other /Version value
				// yields Unknown.
				string version = RemoveDomain.UncheckAssembly.JoinForm("/Version", "");
				if (version != null)
				{
					switch (version)
					{
						case "/1.0":
							result = PdfVersion.Version10;
							break;
						case "/1.1":
							result = PdfVersion.Version11;
							break;
						case "/1.2":
							result = PdfVersion.Version12;
							break;
						case "/1.3":
							result = PdfVersion.Version13;
							break;
						case "/1.4":
							result = PdfVersion.Version14;
							break;
						case "/1.5":
							result = PdfVersion.Version15;
							break;
						case "/1.6":
							result = PdfVersion.Version16;
							break;
						case "/1.7":
							result = PdfVersion.Version17;
							break;
					}
				}

				return result;
			}

			set
			{
				if (value == PdfVersion.Unknown)
				{
					throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
				}

				// Enum values outside the listed cases fall back to /1.4.
				string version = "/1.4";

				switch (value)
				{
					case PdfVersion.Version10:
						version = "/1.0";
						break;
					case PdfVersion.Version11:
						version = "/1.1";
						break;
					case PdfVersion.Version12:
						version = "/1.2";
						break;
					case PdfVersion.Version13:
						version = "/1.3";
						break;
					case PdfVersion.Version14:
						version = "/1.4";
						break;
					case PdfVersion.Version15:
						version = "/1.5";
						break;
					case PdfVersion.Version16:
						version = "/1.6";
						break;
					case PdfVersion.Version17:
						version = "/1.7";
						break;
				}

				RemoveDomain.UncheckAssembly[PdfNames.Version] = new PdfCosName(version);
			}
		}

		public PdfVersionExtension VersionExtension
		{
			get
			{
				return _versionExtension;
			}

			set
			{
				if (_versionExtension != value)
				{
					_versionExtension = value;

					if (_versionExtension != null)
					{
						PdfCosDictionary extensionsDict = RemoveDomain.UncheckAssembly[PdfNames.Extensions] as PdfCosDictionary;
						if (extensionsDict == null)
						{
							extensionsDict = new PdfCosDictionary();
							RemoveDomain.UncheckAssembly[PdfNames.Extensions] = extensionsDict;
						}

						// With no ADBE dictionary, the extension's EnableClient is stored as is;
						// otherwise only ExtensionLevel and BaseVersion are copied in, and the
						// other entries are kept.
						PdfCosDictionary adobeExtensionDict = extensionsDict[PdfNames.ADBE] as PdfCosDictionary;
						if (adobeExtensionDict == null)
						{
							extensionsDict[PdfNames.ADBE] = _versionExtension.EnableClient;
						}
						else
						{
							adobeExtensionDict[PdfNames.ExtensionLevel] = _versionExtension.EnableClient[PdfNames.ExtensionLevel];
							adobeExtensionDict[PdfNames.BaseVersion] = _versionExtension.EnableClient[PdfNames.BaseVersion]; ;
						}

					}
					else
					{
						// Null removes only those two entries; the Extensions and ADBE
						// dictionaries stay.
						PdfCosDictionary extensionsDict = RemoveDomain.UncheckAssembly[PdfNames.Extensions] as PdfCosDictionary;
						if (extensionsDict != null)
						{
							PdfCosDictionary adobeExtensionDict = extensionsDict[PdfNames.ADBE] as PdfCosDictionary;
							if (adobeExtensionDict != null)
							{
								adobeExtensionDict[PdfNames.ExtensionLevel] = null;
								adobeExtensionDict[PdfNames.BaseVersion] = null;
							}
						}
					}
				}
			}
		}

		public PdfPortfolioItemCollection Items
		{
			get
			{
				return _items;
			}
		}


		public PdfPortfolioDisplayMode DisplayMode
		{
			get
			{
				return _pCollection.RegisterView;
			}
			set
			{
				_pCollection.RegisterView = value;
			}
		}

		public PdfPortfolioItem StartupDocument
		{
			get
			{
				return _pCollection.ExtractResource;
			}
			set
			{
				_pCollection.ExtractResource = value;
			}
		}

		public PdfPortfolioSortInformation SortInformation
		{
			get
			{
				return _pCollection.Allocate;
			}
			set
			{
				_pCollection.Allocate = value;
			}
		}


		public PdfPortfolioAttributeDefinitions AttributeDefinitions
		{
			get
			{
				return _pCollection.RemoveProject;
			}
			set
			{
				_pCollection.RemoveProject = value;
			}
		}


		public PdfPortfolioFolderCollection Folders
		{
			get
			{
				return _pCollection.ClearStub.Folders;
			}
		}

		protected override void UpdateFileAttachments()
		{
			if (_pCollection.ClearStub != null)
			{
				// Folders are renumbered depth-first from 0 before any name is built, so the
				// prefixes written below match the IDs stored in the folder dictionaries.
				int folderOrder = 0;
				_pCollection.ClearStub.AssignFolderIds(ref folderOrder);
			}

			if (_items != null && _items.Count > 0)
			{
				PdfCosDictionary namesDict = RemoveDomain.UncheckAssembly[PdfNames.Names] as PdfCosDictionary;
				if (namesDict == null)
				{
					namesDict = new PdfCosDictionary();
					RemoveDomain.UncheckAssembly[PdfNames.Names] = namesDict;
				}

				PdfCosDictionary embeddedFilesDict = namesDict[PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFilesDict == null)
				{
					embeddedFilesDict = new PdfCosDictionaryContainer();
					namesDict[PdfNames.EmbeddedFiles] = embeddedFilesDict;
				}

				// i is the name slot and i/2 the item index. An item in folder 2 named a.pdf
				// becomes "<2>a.pdf", and one with no folder keeps "a.pdf". The new string is
				// stored on the item and in the array.
				for (int i = 0; i < _items.UnregisterClient.Length; i += 2)
				{
					string folderPath = "";
					if (_items[i / 2].Folder != null)
					{
						folderPath = "<" + _items[i/2].Folder.FolderId.ToString() + ">";
					}
					PdfCosString nameValue = new PdfCosString(folderPath + _items[i / 2].FileName);
					_items[i / 2].RebuildActivity = nameValue;
					_items.UnregisterClient[i] = nameValue;

					if (_pCollection != null)
					{
						if (_pCollection.ExtractResource != null)
						{
							// The value slot is compared by reference with the startup item's
							// dictionary, and on a match /D is rewritten, so the startup reference
							// follows the renamed entry.
							if (_items.UnregisterClient[i + 1] == _pCollection.ExtractResource.HideRegistry.EnableClient)
							{
								_pCollection.RebuildActivity[PdfNames.D] = nameValue;
							}
						}
					}
				}

				// CloseConnection runs after every name has been replaced and before the array is
				// stored under /Names in EmbeddedFiles.
				_items.CloseConnection();

				embeddedFilesDict[PdfNames.Names] = _items.UnregisterClient;
			}
		}

		public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// UpdateFileAttachments must run before ClearPlugin so that the written file carries
			// the current names, folder IDs and startup entry.
			Random byteGen = pdfFile.EditToolbar();

			UpdateFileAttachments();

			pdfFile.ClearPlugin(stream, id1, id2, securityHandler, enableObjectCompression, byteGen.Next());
		}
	}
}
