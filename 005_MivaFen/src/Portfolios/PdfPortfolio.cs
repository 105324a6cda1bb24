/*
 * Turns a PDF file, new or loaded from a path or stream with an optional password, into a
 * portfolio whose catalog page mode is set to attachments. Every constructor goes through
 * InitDocument, which sets the file identifiers, attaches a version extension, ensures a single
 * cover page, and reads or creates the collection schema and the item list. Folder membership is
 * carried inside each embedded file's name key. FindContext parses a numeric folder id out of the
 * name on load, and UpdateFileAttachments renumbers folders and rewrites those names just before
 * Save writes the file.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Xamarin.iOS;
using System.IO;

namespace MivaFen.Portfolios
{
	/// <summary>
	/// Represents a PDF portfolio.
	/// </summary>
	public class PdfPortfolio : PdfDocument
	{
		#region Fields		

		/// <summary>
		/// Collection schema from the catalog; the display mode, startup document, sort, attribute
		/// and folder properties all delegate to it.
		/// </summary>
		private PdfPortfolioSchema schema;
		/// <summary>
		/// Parent node of the cover page, whose Kids array the CoverPage setter edits.
		/// </summary>
		private PdfCosDictionary portfolioDict;

		private PdfPage coverPage;

		private PdfVersionExtension versionExtension;

		private PdfPortfolioItemCollection items;
		
		#endregion

		#region Ctor

		/// <summary>
		/// Creates a new PDF portfolio.
		/// </summary>
		public PdfPortfolio()
		{
			pdfFile = new PdfFile();
			InitDocument(pdfFile);
		}

		/// <summary>
		/// Opens an existing PDF portfolio.
		/// </summary>
		/// <param name="fileName">A file that contains existing PDF portfolio.</param>
		public PdfPortfolio(string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				pdfFile = new PdfFile(stream, null, null);
				InitDocument(pdfFile);
				stream.Close();
			}
		}

		/// <summary>
		/// Opens an existing password-protected PDF portfolio.
		/// </summary>
		/// <param name="fileName">A file that contains existing PDF portfolio.</param>
		/// <param name="password">A password.</param>
		public PdfPortfolio(string fileName, string password)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				pdfFile = new PdfFile(stream, password, null);
				InitDocument(pdfFile);
				stream.Close();
			}
		}

		/// <summary>
		/// Opens an existing PDF portfolio.
		/// </summary>
		/// <param name="stream">A stream that contains existing PDF portfolio.</param>
		public PdfPortfolio(Stream stream) : this(stream, null)
		{
		}

		/// <summary>
		/// Opens an existing password-protected PDF portfolio.
		/// </summary>
		/// <param name="stream">A stream that contains existing PDF portfolio.</param>
		/// <param name="password">A password.</param>
		public PdfPortfolio(Stream stream, string password)
		{
			// The caller keeps ownership of the stream; unlike the file-name constructors, nothing
			// here closes it.
			pdfFile = new PdfFile(stream, password, null);
			InitDocument(pdfFile);
		}

		/// <summary>
		/// Wraps an already parsed file; pdfFile is assigned inside InitDocument rather than here.
		/// </summary>
		internal PdfPortfolio(PdfFile file)
		{
			InitDocument(file);
		}

		#endregion

		#region Methods

		/// <exclude />
		protected override void InitDocument(PdfFile file)
		{
			// Set here as well because the internal constructor does not assign pdfFile before
			// calling this method.
			pdfFile = file;
			base.InitDocument(file);

			// Both identifiers get the same 16 random bytes, and Save passes them unchanged to
			// WriteFile.
			Random random = new Random();
			id1 = new byte[16];
			random.NextBytes(id1);
			id2 = new byte[16];
			Buffer.BlockCopy(id1, 0, id2, 0, 16);

			// Declares extension level 3 on base version 1.7 through the VersionExtension setter,
			// which writes it into the catalog's Extensions dictionary.
			PdfVersionExtension extension = new PdfVersionExtension();
			extension.Level = 3;
			extension.PdfVersion = PdfVersion.Version17;
			VersionExtension = extension;

			file.Catalog[PdfNames.PageMode] = PdfNames.UseAttachments;
			file.Catalog[PdfNames.Perms] = null;
			// AddDirectory reads PageTree to reach an existing first page, so it must run before
			// PageTree is cleared below.
			AddDirectory();
			FindContext();
			pdfFile.PageTree = null;
		}

		private void AddDirectory()
		{
			PdfCosDictionary root = pdfFile.Catalog[PdfNames.Pages] as PdfCosDictionary;
			if (root == null)
			{
				root = new PdfCosDictionaryContainer();
				root[PdfNames.Type] = PdfNames.Pages;
				pdfFile.Catalog[PdfNames.Pages] = root;
			}
			// A missing or zero integer under the looked-up key counts as an empty tree, which
			// gets one blank cover page; otherwise the tree's first page is wrapped as the cover.
			if (root.GetIntValue(StringTable.GetString(14248), 0) == 0)
			{
				root[PdfNames.Count] = new PdfCosNumber(1);				
				
				PdfCosArray kids = new PdfCosArray();
				root[PdfNames.Kids] = kids;
				PdfCosDictionary kid = new PdfCosDictionaryContainer();
				kid[PdfNames.Type] = PdfNames.Page;
				// A media box of 612 by 792 points is 8.5 by 11 inches at 72 points per inch.
				kid[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0, 0, 612, 792 });
				kid[PdfNames.Resources] = new PdfCosDictionary();
				kid[PdfNames.Parent] = root;
				kids.Add(kid);
				coverPage = new PdfPage(kid, 3, true, true);
			}
			else
			{
				coverPage = new PdfPage(pdfFile.PageTree.PageDictionaries[0], 3, true, true);
			}
			// For a newly built cover page this is root itself, since kid's Parent was set to
			// root.
			portfolioDict = coverPage.CosDictionary[PdfNames.Parent] as PdfCosDictionary;
		}

		private void FindContext()
		{
			// NamesArray holds name and value pairs, so entry i is a name key and item i / 2 owns
			// it; a six-entry array gives names at 0, 2 and 4 for items 0, 1 and 2.
			items = new PdfPortfolioItemCollection(pdfFile.Catalog);
			PdfCosDictionary schemaDict = pdfFile.Catalog[PdfNames.Collection] as PdfCosDictionary;
			if (schemaDict != null)
			{
				schema = new PdfPortfolioSchema(schemaDict);
				// The stored startup file name is compared with every name key, and the loop does
				// not stop early, so with duplicate names the last match wins.
				string defaultFile = schema.CosDictionary.GetStringValue(StringTable.GetString(24223), "");
				if (defaultFile != "")
				{
					for (int i = 0; i < items.NamesArray.Length; i += 2)
					{
						PdfCosString itemFileNameObj = items.NamesArray[i] as PdfCosString;
						if (itemFileNameObj != null)
						{
							if (itemFileNameObj.Value == defaultFile)
							{
								schema.StartupDocument = items[i / 2];
							}
						}
					}
				}

				if (schema.RootFolder != null)
				{
					for (int i = 0; i < items.NamesArray.Length; i += 2)
					{
						PdfCosString itemFileNameObj = items.NamesArray[i] as PdfCosString;
						if (itemFileNameObj != null)
						{
							string itemFileName = itemFileNameObj.Value;
							// The folder id is the text between the first occurrence of each
							// delimiter. Both delimiters must be present with at least one
							// character between them, so a name holding 3 between the delimiters
							// goes to the folder whose Id is 3.
							int beginIndex = itemFileName.IndexOf(StringTable.GetString(26327));
							int endIndex = itemFileName.IndexOf(StringTable.GetString(26330));
							if (beginIndex != -1 && endIndex != -1 && beginIndex < endIndex - 1)
							{
								string folderIdStr = itemFileName.Substring(beginIndex + 1, endIndex - beginIndex - 1);
								int folderId = -1;
								// Text that is not an integer leaves Folder unchanged, while an id
								// missing from the tree sets Folder to null.
								if (int.TryParse(folderIdStr, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out folderId))
								{
									items[i / 2].Folder = schema.RootFolder.FindFolderById(folderId);
								}
							}
						}
					}
				}
			}
			else
			{
				// With no collection dictionary, a fresh schema in Details mode is created and
				// stored in the catalog.
				schema = new PdfPortfolioSchema();
				schema.DisplayMode = PdfPortfolioDisplayMode.Details;
				pdfFile.Catalog[PdfNames.Collection] = schema.CosDictionary;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the cover page of a PDF portfolio.
		/// </summary>
		public PdfPage CoverPage
		{
			get
			{
				return coverPage;
			}
			set
			{
				// Null is rejected. The old cover page's dictionary is removed from Kids, the new
				// one is inserted at index 0 so it comes first, and its Parent is pointed at the
				// same node.
				if (value == null)
				{
					throw new ArgumentNullException(StringTable.GetString(26333));
				}
				PdfCosArray kids = portfolioDict[PdfNames.Kids] as PdfCosArray;
				kids.Remove(coverPage.CosDictionary);
				coverPage = value;
				kids.Insert(0, coverPage.CosDictionary);
				coverPage.CosDictionary[PdfNames.Parent] = portfolioDict;
			}
		}

		/// <summary>
		/// Gets or sets the version of a PDF file.
		/// </summary>
		public PdfVersion PdfVersion
		{
			get 
			{
				// Any catalog value that matches none of the eight known strings reads as Unknown.
				PdfVersion fileVersion = PdfVersion.Unknown;
				string version = DocumentFile.Catalog.GetStringValue(StringTable.GetString(26382), "");

				if (version == StringTable.GetString(1476))
				{
					fileVersion = PdfVersion.Version10;
				}
				else if (version == StringTable.GetString(1485))
				{
					fileVersion = PdfVersion.Version11;
				}
				else if (version == StringTable.GetString(1494))
				{
					fileVersion = PdfVersion.Version12;
				}
				else if (version == StringTable.GetString(1503))
				{
					fileVersion = PdfVersion.Version13;
				}
				else if (version == StringTable.GetString(1512))
				{
					fileVersion = PdfVersion.Version14;
				}
				else if (version == StringTable.GetString(1521))
				{
					fileVersion = PdfVersion.Version15;
				}
				else if (version == StringTable.GetString(1530))
				{
					fileVersion = PdfVersion.Version16;
				}
				else if (version == StringTable.GetString(1539))
				{
					fileVersion = PdfVersion.Version17;
				}
				return fileVersion; 
			}
			set
			{
				// Unknown is rejected, and any value the switch does not handle falls back to the
				// same string used for Version14.
				if (value == PdfVersion.Unknown)
				{
					throw new ArgumentOutOfRangeException(StringTable.GetString(1548), StringTable.GetString(1569));
				}
				string version = StringTable.GetString(1512);
				switch (value)
				{
					case PdfVersion.Version10:
						version = StringTable.GetString(1476);
						break;
					case PdfVersion.Version11:
						version = StringTable.GetString(1485);
						break;
					case PdfVersion.Version12:
						version = StringTable.GetString(1494);
						break;
					case PdfVersion.Version13:
						version = StringTable.GetString(1503);
						break;
					case PdfVersion.Version14:
						version = StringTable.GetString(1512);
						break;
					case PdfVersion.Version15:
						version = StringTable.GetString(1521);
						break;
					case PdfVersion.Version16:
						version = StringTable.GetString(1530);
						break;
					case PdfVersion.Version17:
						version = StringTable.GetString(1539);
						break;
				}
				DocumentFile.Catalog[PdfNames.Version] = new PdfCosName(version);
			}
		}

		/// <summary>
		/// Gets or sets a PDF version extension.
		/// </summary>
		public PdfVersionExtension VersionExtension
		{
			get { return versionExtension; }
			set
			{
				// Assigning the same reference does nothing. An existing ADBE dictionary keeps its
				// identity and only has the level and base version copied in; otherwise the
				// extension's own dictionary is stored there.
				if (versionExtension != value)
				{
					versionExtension = value;

					if (versionExtension != null)
					{
						PdfCosDictionary extensions = DocumentFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
						if (extensions == null)
						{
							extensions = new PdfCosDictionary();
							DocumentFile.Catalog[PdfNames.Extensions] = extensions;
						}
						PdfCosDictionary adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
						if (adbe == null)
						{
							extensions[PdfNames.ADBE] = versionExtension.CosDictionary;
						}
						else
						{
							adbe[PdfNames.ExtensionLevel] = versionExtension.CosDictionary[PdfNames.ExtensionLevel];
							adbe[PdfNames.BaseVersion] = versionExtension.CosDictionary[PdfNames.BaseVersion];
						}
					}
					else
					{
						// Null clears the level and base version from the ADBE entry but leaves
						// that entry and the Extensions dictionary in place.
						PdfCosDictionary extensions = DocumentFile.Catalog[PdfNames.Extensions] as PdfCosDictionary;
						if (extensions != null)
						{
							PdfCosDictionary adbe = extensions[PdfNames.ADBE] as PdfCosDictionary;
							if (adbe != null)
							{
								adbe[PdfNames.ExtensionLevel] = null;
								adbe[PdfNames.BaseVersion] = null;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets a collection of items of a PDF portfolio.
		/// </summary>
		public PdfPortfolioItemCollection Items
		{ 
			get { return items; } 
		}
		/// <summary>
		/// Gets or sets a display mode of a PDF portfolio.
		/// </summary>
		public PdfPortfolioDisplayMode DisplayMode
		{
			get
			{
				return schema.DisplayMode;
			}
			set
			{
				schema.DisplayMode = value;
			}
		}
		/// <summary>
		/// Gets or sets a document shown at startup.
		/// </summary>
		public PdfPortfolioItem StartupDocument
		{
			get { return schema.StartupDocument; }
			set { schema.StartupDocument = value; }
		}
		/// <summary>
		/// Gets or sets the portfolio sort information.
		/// </summary>
		public PdfPortfolioSortInformation SortInformation
		{
			get { return schema.SortInformation; }
			set { schema.SortInformation = value; }
		}
		/// <summary>
		/// Gets or sets attribute definitions of a PDF portfolio.
		/// </summary>
		public PdfPortfolioAttributeDefinitions AttributeDefinitions
		{
			get { return schema.AttributeDefinitions; }
			set { schema.AttributeDefinitions = value; }
		}
		/// <summary>
		/// Gets a collection of folders.
		/// </summary>
		public PdfPortfolioFolderCollection Folders
		{
			// Null when the schema has no root folder.
			get { return schema.RootFolder != null ? schema.RootFolder.Folders : null; }
		}

		/// <exclude />
		protected override void UpdateFileAttachments()
		{
			// Folders are renumbered depth first from 0 before names are built, so the prefixes
			// match the ids FindContext parses on the next load. A root with children A and B,
			// where A has one child, gives root 0, A 1, A's child 2 and B 3.
			if (schema.RootFolder != null)
			{
				int nextId = 0;
				schema.RootFolder.AssignIds(ref nextId);
			}

			// With no items, the catalog's Names dictionary is left untouched.
			if (items != null)
			{
				if (items.Count > 0)
				{
					PdfCosDictionary nameDict = DocumentFile.Catalog[PdfNames.Names] as PdfCosDictionary;
					if (nameDict == null)
					{
						nameDict = new PdfCosDictionary();
						DocumentFile.Catalog[PdfNames.Names] = nameDict;
					}

					PdfCosDictionary idTree = nameDict[PdfNames.EmbeddedFiles] as PdfCosDictionary;
					if (idTree == null)
					{
						idTree = new PdfCosDictionaryContainer();
						nameDict[PdfNames.EmbeddedFiles] = idTree;
					}

					for (int i = 0; i < items.NamesArray.Length; i += 2)
					{
						// Each name key is rebuilt from the item's FileName, prefixed with its
						// folder's Id between the two delimiters when it has a folder, and stored
						// both on the item and in the array.
						string folderPrefix = "";
						if (items[i / 2].Folder != null)
						{
							folderPrefix = StringTable.GetString(26327) + items[i / 2].Folder.Id.ToString() + StringTable.GetString(26330);
						}
						PdfCosString fileNameStr = new PdfCosString(folderPrefix + items[i / 2].FileName);
						items[i / 2].NameKey = fileNameStr;
						items.NamesArray[i] = fileNameStr;
						if (schema != null)
						{
							if (schema.StartupDocument != null)
							{
								// The startup document is found by reference equality between the
								// pair's value and its file specification dictionary, and its new
								// name key is written into the schema.
								if (items.NamesArray[i + 1] == schema.StartupDocument.FileSpecification.CosDictionary)
								{
									schema.CosDictionary[PdfNames.D] = fileNameStr;
								}
							}
						}
					}
					// After the refresh, the rebuilt array becomes the Names entry of the
					// EmbeddedFiles tree.
					items.RefreshNames();
					idTree[PdfNames.Names] = items.NamesArray;
				}
			}
		}

		/// <summary>
		/// Saves a PDF document.
		/// </summary>
		/// <param name="stream">A stream where a PDF document is saved.</param>
		/// <param name="securityHandler">A security handler.</param>
		/// <param name="enableObjectCompression">Specifies whether to enable object compression.</param>
		public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
		{
			// Names and folder ids must be updated before WriteFile runs; the random value passed
			// alongside the identifiers comes from a source created first.
			Random rand = pdfFile.CreateRandom();
			UpdateFileAttachments();
			pdfFile.WriteFile(stream, id1, id2, securityHandler, enableObjectCompression, rand.Next());
		}

		#endregion
	}
}
