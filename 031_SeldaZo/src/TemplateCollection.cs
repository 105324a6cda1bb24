/*
 * Builds StoreFactory font records from PDF font dictionaries. EditEmulator handles simple fonts,
 * TestPartition handles Type0 fonts through their first descendant CID font, and UncheckPlugin
 * handles Type3 fonts. Each path first resolves a face through NavigateForm and the
 * ClientProvider.NavigateActivity helpers: an embedded program, a mapped and cached substitute, or
 * a named fallback. It then fills the code-to-glyph table and the width tables. SearchAspect needs
 * the face already set, because it reads the face's cmap subtables. DisconnectPage runs after
 * SearchAspect, because its no-Widths path reads the glyph names SearchAspect stores. The
 * PdfFontSubstitution argument is shared state whose NavigateForm dictionary caches the first
 * record built for each substitution key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace SeldaZo
{
	/// <summary>
	/// Every member is static, so all per-font state lives in the StoreFactory being filled.
	/// </summary>
	internal class TemplateCollection
	{
		/// <summary>
		/// Returns null when no face can be resolved; otherwise returns a record with glyph mapping
		/// and widths filled in.
		/// </summary>
		internal static StoreFactory EditEmulator(PdfCosDictionary urlList, PdfFontSubstitution colorHeader)
		{
			string sourceAvailable = urlList.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
			string propResults = urlList.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
			// True when Encoding is missing or is not a dictionary, for example a name; it only
			// matters on the no-descriptor path, as the last ConnectOptions flag.
			bool syncMixin = urlList[PdfNames.Encoding] as PdfCosDictionary == null;
			var reportPath = new StoreFactory();
			var propVersion = urlList[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (propVersion != null)
				NavigateForm(reportPath, propVersion, sourceAvailable, propResults, false, colorHeader);
			else
			{

				// The literal "SimSun" forces the flag on whatever the Encoding entry holds.
				if (sourceAvailable == "SimSun")
					syncMixin = true;
				ConnectOptions(reportPath, sourceAvailable, false, syncMixin);
			}

			// A record without a face is dropped here, so SearchAspect and DisconnectPage can
			// dereference the face without checks.
			if (reportPath.ReplaceDirectory.AllocateStub == null)
				return null;

			// Must precede DisconnectPage, whose no-Widths branch builds widths from the glyph
			// names this call stores on the face.
			SearchAspect(reportPath, urlList);
			DisconnectPage(reportPath, urlList);

			return reportPath;
		}

		/// <summary>
		/// Returns null unless DescendantFonts holds a dictionary of subtype CIDFontType0 or
		/// CIDFontType2 as its first element; only that first element is used.
		/// </summary>
		internal static StoreFactory TestPartition(PdfCosDictionary urlList, PdfFontSubstitution colorHeader)
		{
			var showData = urlList[PdfNames.DescendantFonts] as PdfCosArray;

			if (showData == null || showData.Length == 0)
				return null;

			var urlSettings = showData[0] as PdfCosDictionary;

			if (urlSettings == null)
				return null;

			string uploadPath = urlSettings.GetKeyValueAsString(PdfNames.Subtype, string.Empty);


			if (uploadPath != "CIDFontType0")
				if (uploadPath != "CIDFontType2")
					return null;

			// Encoding may be a name or a CMap stream; AllocateStub branches on which one it is.
			var vendorService = urlList[PdfNames.Encoding];
			var colorContext = urlList[PdfNames.ToUnicode] as PdfCosStream;
			string widgetPath = urlList.GetKeyValueAsString(PdfNames.BaseFont,
				string.Empty);
			string descriptionContext = urlSettings.GetKeyValueAsString(PdfNames.BaseFont,
				string.Empty);

			// Writes the Type0 BaseFont into the descendant dictionary itself, so the document
			// object changes and AllocateStub resolves the face under the composite font's name.
			if (widgetPath != descriptionContext)
				urlSettings[PdfNames.BaseFont] = new PdfCosName(widgetPath);

			return AllocateStub(urlSettings, vendorService, colorContext, colorHeader);
		}

		/// <summary>
		/// Resolves a face for a font that has a descriptor. The order is a symbol substitution,
		/// then an embedded program, then a name substitution, then name-based lookups. For simple
		/// fonts (activeVersion false) it ends with a DejaVu Sans fallback.
		/// </summary>
		private static void NavigateForm(StoreFactory urlList, PdfCosDictionary colorHeader, string propStoreAvailable,
										string nodeCount, bool activeVersion, PdfFontSubstitution keywordsCache)
		{


			// When BaseFont is empty, the descriptor's FontName is used instead; the substitution
			// keys below still use the raw BaseFont.
			string fontName = propStoreAvailable;

			if (fontName == "")
				fontName = colorHeader.GetKeyValueAsString(PdfNames.FontName, "");

			// The raw Flags value; SearchAspect tests its value-4 bit, and ConnectOptions may
			// overwrite it with the face's own value.
			urlList.ToggleSelection = (int)colorHeader.GetKeyValueAsNumber(PdfNames.Flags, 0);

			urlList.BatchBuildServer = colorHeader.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			urlList.JoinConfig = colorHeader.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			urlList.ProcessNetwork = colorHeader.GetKeyValueAsNumber(PdfNames.Descent, 0);
			urlList.ResolveMemory = colorHeader.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			urlList.ExtractPath = colorHeader.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			urlList.OpenWindow = colorHeader.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			var integrationActivator = colorHeader[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream webElement = colorHeader[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream serverClient = colorHeader[PdfNames.FontFile3] as PdfCosStream;

			// Takes the first stream present among FontFile, FontFile2 and FontFile3.
			PdfCosStream exceptionTime = integrationActivator ?? webElement ?? serverClient;
			// True marks the face as the document's own program. The substitution branches below
			// reset it, and SearchAspect uses it when picking a default encoding.
			urlList.ClearTeltanex = exceptionTime != null;

			// A "symbol" substitution takes priority over any embedded program; the first face
			// built for a key is cached and reused by later fonts, and ClearTeltanex is cleared
			// because the face is not the document's own.
			if (keywordsCache != null && keywordsCache.Mappings.ContainsKey("symbol"))
			{
				if (!keywordsCache.NavigateForm.ContainsKey("symbol"))
				{
					bool symbolFormGenerated = ListBitmap(urlList, fontName, nodeCount, keywordsCache.Mappings["symbol"], false, activeVersion);
					keywordsCache.NavigateForm["symbol"] = urlList;
				}

				urlList.ReplaceDirectory = keywordsCache.NavigateForm["symbol"].ReplaceDirectory;
				urlList.ClearTeltanex = false;
			}
			else if (keywordsCache != null && keywordsCache.Mappings.ContainsKey(propStoreAvailable + "Symbol"))
			{
				if (!keywordsCache.NavigateForm.ContainsKey(propStoreAvailable + "Symbol"))
				{
					ListBitmap(urlList, fontName, nodeCount, keywordsCache.Mappings[propStoreAvailable + "Symbol"], false, activeVersion);
					keywordsCache.NavigateForm[propStoreAvailable + "Symbol"] = urlList;
				}

				urlList.ReplaceDirectory = keywordsCache.NavigateForm[propStoreAvailable + "Symbol"].ReplaceDirectory;
				urlList.ClearTeltanex = false;
			}
			else if (exceptionTime != null)
			{
				// The PdfCosStream overload decodes the stream and passes true, so ClearTeltanex
				// stays set for an embedded program.
				bool embeddedFormGenerated = ListBitmap(urlList, fontName, nodeCount, exceptionTime, activeVersion);
			}
			else//no font program, find replacement
			{
				// Keyed by the raw BaseFont, so a name that only came from FontName never matches
				// a mapping here.
				if (keywordsCache != null && keywordsCache.Mappings.ContainsKey(propStoreAvailable))
				{
					if (!keywordsCache.NavigateForm.ContainsKey(propStoreAvailable))
					{
						bool fontFormGenerated = ListBitmap(urlList, fontName, nodeCount, keywordsCache.Mappings[propStoreAvailable], false, activeVersion);
						keywordsCache.NavigateForm[propStoreAvailable] = urlList;
					}

					urlList.ReplaceDirectory = keywordsCache.NavigateForm[propStoreAvailable].ReplaceDirectory;
					urlList.ClearTeltanex = false;
				}
				else if (keywordsCache != null && keywordsCache.Mappings.ContainsKey("ZapfDingbats"))
				{
					if (!keywordsCache.NavigateForm.ContainsKey("ZapfDingbats"))
					{
						bool zapfFormGenerated = ListBitmap(urlList, fontName, nodeCount, keywordsCache.Mappings["ZapfDingbats"], false, activeVersion);
						keywordsCache.NavigateForm["ZapfDingbats"] = urlList;
					}

					urlList.ReplaceDirectory = keywordsCache.NavigateForm["ZapfDingbats"].ReplaceDirectory;
					urlList.ClearTeltanex = false;
				}
				else if (!activeVersion && IconConverter.ClearAddin(fontName) && nodeCount != "Symbol")
				{
					ConnectOptions(urlList, propStoreAvailable, true, false);
				}
				else
				{
					SortBookmark(urlList, propStoreAvailable, nodeCount, true, activeVersion);
				}
			}

			// CID fonts skip this fallback and may keep a missing face, which makes AllocateStub
			// return null.
			if ((urlList.ReplaceDirectory == null || urlList.ReplaceDirectory.AllocateStub == null) && !activeVersion)
			{

				ConnectOptions(urlList, "DejaVu Sans", false, false);
			}
		}

		/// <summary>
		/// Looks a face up by name with no program stream. When the face exists, its FindXmlFile
		/// value replaces the descriptor flags in ToggleSelection.
		/// </summary>
		private static void ConnectOptions(StoreFactory urlList, string colorHeader, bool propStoreAvailable, bool nodeCount)
		{
			urlList.ClearTeltanex = false;
			urlList.ReplaceDirectory = ClientProvider.NavigateActivity(null, "", colorHeader, 0, true, false, nodeCount);

			if (urlList.ReplaceDirectory.AllocateStub != null)
				urlList.ToggleSelection = urlList.ReplaceDirectory.AllocateStub.FindXmlFile;
		}


		/// <summary>
		/// Name lookup that also passes the subtype and activeVersion. Unlike ConnectOptions it
		/// leaves ToggleSelection holding the descriptor flags.
		/// </summary>
		private static void SortBookmark(StoreFactory urlList, string colorHeader, string propStoreAvailable,
	  bool nodeCount, bool activeVersion)
		{
			urlList.ClearTeltanex = false;

			urlList.ReplaceDirectory = ClientProvider.NavigateActivity(null, propStoreAvailable, colorHeader, 0, true,
																   activeVersion, false);
		}

		/// <summary>
		/// The program stream's own Subtype, when present, replaces the font's subtype, and the
		/// decoded data is handed on with ClearTeltanex forced to true.
		/// </summary>
		private static bool ListBitmap(StoreFactory urlList, string colorHeader, string propStoreAvailable,
						PdfCosStream nodeCount, bool activeVersion)
		{
			propStoreAvailable = nodeCount.GetKeyValueAsString(PdfNames.Subtype, propStoreAvailable);
			var propServices = nodeCount.DecodedStream;
			return ListBitmap(urlList, colorHeader, propStoreAvailable, propServices, true, activeVersion);
		}

		private static bool ListBitmap(StoreFactory urlList, string colorHeader, string propStoreAvailable,
				Stream nodeCount, bool activeVersion, bool keywordsCache)
		{
			// The position is restored after the face is built, so the same stream object (for
			// example a cached substitution program) reads from the same point next time.
			long initialPosition = nodeCount.Position;

			urlList.ClearTeltanex = activeVersion;
			urlList.ReplaceDirectory = ClientProvider.NavigateActivity(nodeCount, propStoreAvailable, colorHeader, 0, true, keywordsCache, false);

			nodeCount.Position = initialPosition;

			return urlList.ReplaceDirectory != null;
		}

		/// <summary>
		/// Builds the 256-entry code-to-glyph table and code-to-name array. It picks a cmap
		/// subtable, chooses a base encoding plus Differences, then maps names or codes through the
		/// face according to a mode that the font subtype can override.
		/// </summary>
		private static void SearchAspect(StoreFactory urlList, PdfCosDictionary colorHeader)
		{
			LineSettings resources = urlList.ReplaceDirectory.AllocateStub;

			int index = 0;

			// The value-4 bit of ToggleSelection, which holds descriptor Flags or the face's own
			// value; it enables the Windows Symbol cmap and suppresses the StandardEncoding
			// default.
			bool serverRetrieves = (urlList.ToggleSelection & 4) == 4;


			OtfEncodingRecordTable activeField = null;

			// Defaults to the first subtable, so a face with subtables but no match still gets
			// one.
			if (resources.DeleteDirectory != null)
			{
				if (resources.DeleteDirectory.Length != 0)
					activeField = resources.DeleteDirectory[0];
			}

			LineManager uploadChange = resources.TestNetwork;

			if (resources.DeleteDirectory != null)
			{
				// Later matches overwrite earlier ones, so table order rather than test order
				// decides. In the urlList mode, subtables (3,1) then (1,0) end with (1,0)
				// selected.
				for (index = 0; index < resources.DeleteDirectory.Length; index++)
				{
					OtfEncodingRecordTable innerCacheEntry = resources.DeleteDirectory[index];

					// In this mode a platform 7 subtable or Windows Unicode (3,1) qualifies.
					if (uploadChange == LineManager.colorHeader)
					{
						if (innerCacheEntry.PlatformID == 7)
							activeField = innerCacheEntry;
						else if (innerCacheEntry.PlatformID == 3 && innerCacheEntry.EncodingID == 1)
							activeField = innerCacheEntry;
					}
					else if (uploadChange == LineManager.urlList)
					{
						// In this mode Mac Roman (1,0) and Windows Unicode (3,1) qualify, and
						// Windows Symbol (3,0) qualifies only when the symbolic bit is set.
						if (innerCacheEntry.PlatformID == 1 && innerCacheEntry.EncodingID == 0)
							activeField = innerCacheEntry;
						else if (innerCacheEntry.PlatformID == 3 && innerCacheEntry.EncodingID == 1)
							activeField = innerCacheEntry;
						else if (serverRetrieves && innerCacheEntry.PlatformID == 3 && innerCacheEntry.EncodingID == 0)
							activeField = innerCacheEntry;
					}
				}
			}

			if (activeField != null)
				resources.EnableContext = activeField;

			int charCode = 0;
			var indicesData = new ushort[256];
			string[] glyphsActive = new string[256];

			var explorerStore = colorHeader[PdfNames.Encoding];
			var fontWatcher = explorerStore as PdfCosName;

			if (fontWatcher != null)
			{
				// A named Encoding replaces the whole array with that predefined table.
				glyphsActive = VectorCollection.DisconnectPage(fontWatcher.Value);
			}
			else
			{
				var proxyClient = explorerStore as PdfCosDictionary;

				if (proxyClient != null)
				{
					var instanceClient = proxyClient[PdfNames.BaseEncoding] as PdfCosName;
					if (instanceClient != null)
					{
						glyphsActive = VectorCollection.DisconnectPage(instanceClient.Value);
					}
					else if (urlList.ClearTeltanex == false && serverRetrieves == false)
						glyphsActive = VectorCollection.DisconnectPage("StandardEncoding");


					var elementClient = proxyClient[PdfNames.Differences] as PdfCosArray;
					if (elementClient != null)
					{
						// Numbers set the current code and each following name fills it, then
						// advances. In [65 n1 n2], codes 65 and 66 take n1 and n2, each stored
						// without its first character.
						for (index = 0; index < elementClient.Length; index++)
						{
							var eventNumber = elementClient[index] as PdfCosNumber;

							if (eventNumber != null)
								charCode = (int)eventNumber.Value;

							var nameFactory = elementClient[index] as PdfCosName;

							// Out-of-range codes are skipped without advancing, so names after a
							// bad number are dropped until the next number arrives.
							if (nameFactory != null && charCode >= 0 && charCode < glyphsActive.Length)
							{
								if (nameFactory.Value.Length > 1)
									glyphsActive[charCode++] = nameFactory.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded face in the colorHeader mode supplies
					// its own names. Otherwise StandardEncoding is used when the face is neither
					// embedded nor symbolic; failing that, the face's ProcessDirectory string
					// picks a table.
					if (urlList.ClearTeltanex && urlList.ReplaceDirectory.AllocateStub.TestNetwork == LineManager.colorHeader)
					{
						glyphsActive = ((AssistantSerializer)urlList.ReplaceDirectory.AllocateStub).ReplaceClient;

					}
					else if (urlList.ClearTeltanex == false && serverRetrieves == false)
						glyphsActive = VectorCollection.DisconnectPage("StandardEncoding");


					else if (urlList.ReplaceDirectory.AllocateStub.ProcessDirectory == "0.1")
						glyphsActive = VectorCollection.DisconnectPage("PdfDocEncoding");
					else if (urlList.ReplaceDirectory.AllocateStub.ProcessDirectory == "0.0")
						glyphsActive = VectorCollection.DisconnectPage("WinAnsiEncoding");
				}
			}

			resources.ReplaceClient = glyphsActive;

			// Every code starts with the face's RemoveFunction lookup of the code itself; the
			// branches below overwrite codes that carry names.
			for (index = 0; index < 256; index++)
			{
				indicesData[index] = (ushort)resources.RemoveFunction(index);
			}

			string fontSubtype = colorHeader.GetKeyValueAsString(PdfNames.Subtype, "");

			// Subtype overrides the face's mode. For TrueType and Type1, an ActivatorType face
			// wins even if it is also a DomainSettings; subtypes not listed keep the face's
			// TestNetwork.
			switch (fontSubtype)
			{
				case "TrueType":

					uploadChange = LineManager.colorHeader;

					if (resources is DomainSettings)
						uploadChange = ((DomainSettings)resources).TestEmulator;

					if (resources is ActivatorType)
						uploadChange = LineManager.urlList;
					break;
				case "Type1":

					uploadChange = LineManager.colorHeader;

					if (resources is DomainSettings)
						uploadChange = ((DomainSettings)resources).TestEmulator;

					if (resources is ActivatorType)
						uploadChange = LineManager.urlList;

					break;


				case "Type3":

					if (resources is IconConverter || resources is QueueScope)
						uploadChange = LineManager.colorHeader;
					else if (resources is DomainSettings)
						uploadChange = ((DomainSettings)resources).TestEmulator;
					else
						uploadChange = LineManager.urlList;

					break;

				case "MMType1":
					uploadChange = LineManager.colorHeader;

					break;

				case "MMType2":
					uploadChange = LineManager.urlList;

					break;
			}

			// Name-driven mode: each named code takes the glyph AllocateForm finds for its name.
			if (uploadChange == LineManager.colorHeader)
			{
				for (index = 0; index < 256; index++)
				{
					if (glyphsActive[index] != null)
					{
						indicesData[index] = (ushort)resources.AllocateForm(glyphsActive[index]);
					}


				}
			}
			else if (uploadChange == LineManager.urlList)
			{
				bool glyphsRemapped = false;

				// Cmap-driven remapping is skipped for symbolic fonts and for faces with no
				// selected subtable.
				if (serverRetrieves == false && resources.EnableContext != null)
				{
					if (resources.EnableContext.PlatformID == 3)
					{
						for (index = 0; index < 256; index++)
						{
							if (glyphsActive[index] != null)
							{
								// Glyph names go through the Adobe glyph list to a Unicode value
								// that is looked up in the (3,x) subtable; a name with no entry
								// maps to glyph 0.
								int encodedGlyph = PdfAdobeGlyphList.LookupGlyphCode(glyphsActive[index]);

								if (encodedGlyph == 0)
									indicesData[index] = 0;
								else
									indicesData[index] = (ushort)resources.RemoveFunction(encodedGlyph);
							}
						}
						glyphsRemapped = true;
					}
					else if (resources.EnableContext.PlatformID == 1)
					{

						for (index = 0; index < 256; index++)
						{
							if (glyphsActive[index] != null)
							{
								charCode = Array.IndexOf(VectorCollection.propStoreAvailable, glyphsActive[index]);


								// Index 0 and not-found (-1) both fall back to lookup by glyph
								// name; other positions in the VectorCollection name table are
								// used as Mac codes.
								if (charCode <= 0)
									indicesData[index] = (ushort)resources.AllocateForm(glyphsActive[index]);
								else
									indicesData[index] = (ushort)resources.RemoveFunction(charCode);
							}
						}

						glyphsRemapped = true;
					}
				}


				// Fallback when no cmap pass ran, unless the subtable's encoding is Custom: lookup
				// by name first, then by raw code if the name yields glyph 0.
				if (!glyphsRemapped && (resources.EnableContext == null || resources.EnableContext.Encoding != PdfFontEncoding.Custom))
				{

					for (index = 0; index < 256; index++)
					{
						if (glyphsActive[index] != null)
						{
							indicesData[index] = (ushort)resources.AllocateForm(glyphsActive[index]);

							if (indicesData[index] == 0)
								indicesData[index] = (ushort)resources.RemoveFunction(index);
						}
					}
				}
			}


			// Codes that reach a glyph but have no name get one, taken from the face's
			// ReplaceClient entry when present, else from the VectorCollection.activeVersion table
			// at that code.
			for (index = 0; index < 256; index++)
			{
				if (indicesData[index] != 0 && glyphsActive[index] == null)
				{
					if (resources.ReplaceClient != null)
					{
						if (resources.ReplaceClient[index] != null)
						{
							glyphsActive[index] = resources.ReplaceClient[index];
							continue;
						}
					}

					glyphsActive[index] = VectorCollection.activeVersion[index];


				}
			}

			resources.ReplaceClient = glyphsActive;

			urlList.UncheckTextFile = indicesData;

			// Same factory Identity-H uses in AllocateStub, here with 1 instead of 2; a named
			// Encoding is recorded on it.
			urlList.ExtractPlugin = ContextType.ToggleSelection(true, 1);

			if (fontWatcher != null)
				urlList.ExtractPlugin.SearchAspect = fontWatcher.Value;


		}


		/// <summary>
		/// Simple fonts use Widths as stored, with a scale of 1.
		/// </summary>
		private static void DisconnectPage(StoreFactory urlList, PdfCosDictionary colorHeader)
		{

			DisconnectPage(urlList, colorHeader, 1);


		}

		/// <summary>
		/// Fills the width triples (first code, last code, width) in CloneDisk, scaling each Widths
		/// entry by propStoreAvailable.
		/// </summary>
		private static void DisconnectPage(StoreFactory urlList,
											PdfCosDictionary colorHeader, double propStoreAvailable)
		{


			// Relies on DeployControl already holding at least three entries; slot 2 takes
			// MissingWidth, truncated to ushort.
			urlList.DeployControl[2] = (ushort)urlList.OpenWindow;


			var nodeCount = colorHeader[PdfNames.Widths] as PdfCosArray;

			if (nodeCount != null)
			{
				int firstChar = (int)colorHeader.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)colorHeader.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An invalid range collapses to code 0 alone, so only the first width is used.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
					firstChar = lastChar = 0;

				int charCode = 0;

				// Sized from the range, not from Widths. For FirstChar 32, LastChar 36 and only 3
				// widths, 15 slots are allocated and the last 6 stay 0.
				urlList.CloneDisk = new int[3 * (lastChar - firstChar + 1)];

				int length = lastChar - firstChar + 1;
				if (length > nodeCount.Length)
					length = nodeCount.Length;

				for (int index = 0; index < length; index++)
				{
					// Truncating multiply. With Widths [250 333 408] from code 32 and scale 1, the
					// result is 32,32,250, 33,33,333, 34,34,408.
					charCode = (int)(nodeCount.GetElementAsNumber(index) * propStoreAvailable);

					urlList.CloneDisk[3 * index] = (index + firstChar);
					urlList.CloneDisk[3 * index + 1] = (index + firstChar);
					urlList.CloneDisk[3 * index + 2] = charCode;
				}

				return;
			}
			else
			{
				// Without Widths, the default width becomes 1000, replacing MissingWidth written
				// above, and widths come from the face's glyph names under BaseFont or "DejaVu
				// Sans".
				urlList.DeployControl = new int[] { 0, 0xffff, 1000 };
				string docPath = colorHeader.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (docPath == "")
					docPath = "DejaVu Sans";

				urlList.CloneDisk = IconConverter.OrderMenuItem(docPath, urlList.ReplaceDirectory.AllocateStub.ReplaceClient);
			}
		}


		/// <summary>
		/// Builds the record for a CID font. It sets the CMap from Encoding, resolves the face
		/// without a named fallback, reads CIDToGIDMap, and builds sorted width runs from W and W2.
		/// </summary>
		private static StoreFactory AllocateStub(PdfCosDictionary urlList, PdfCosObject colorHeader,
										  PdfCosStream propStoreAvailable, PdfFontSubstitution nodeCount)
		{
			var processStore = new StoreFactory();


			var displayContext = urlList[PdfNames.FontDescriptor] as PdfCosDictionary;

			// A CID font without a FontDescriptor yields no record.
			if (displayContext == null)//no font descriptor
				return null;

			string dbUpdate = "";

			var managerShow = urlList[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (managerShow != null)
			{
				string channelFactory = managerShow.GetKeyValueAsString(PdfNames.Registry,
									 "");
				string cacheShow = managerShow.GetKeyValueAsString(PdfNames.Ordering,
									 "");

				// For example, Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which
				// selects FormatStub below; a missing CIDSystemInfo leaves "".
				dbUpdate = channelFactory + "-" + cacheShow;
			}


			// A name picks a predefined CMap; for a stream, an Identity CMapName shortcuts, and
			// any other stream is parsed by BatchBuildServer.
			var proxyCompany = colorHeader as PdfCosName;

			if (proxyCompany != null)
			{
				if (proxyCompany.Value == "Identity-H")
					processStore.ExtractPlugin = ContextType.ToggleSelection(true, 2);
				else if (proxyCompany.Value == "Identity-V")
					processStore.ExtractPlugin = ContextType.ToggleSelection(false, 2);

				else
					processStore.ExtractPlugin = ContextType.ExtractPath(proxyCompany.Value);
			}
			else if (colorHeader is PdfCosStream)
			{
				var isInstance = ((PdfCosStream)colorHeader)[PdfNames.CMapName] as PdfCosName;

				if (isInstance != null)
				{
					if (isInstance.Value == "Identity-V")
						processStore.ExtractPlugin = ContextType.ExtractPath("4");
					else if (isInstance.Value == "Identity-H")
						processStore.ExtractPlugin = ContextType.ToggleSelection(true, 2);

				}

				if (processStore.ExtractPlugin == null)
				{
					processStore.ExtractPlugin = ContextType.BatchBuildServer((PdfCosStream)colorHeader);
				}

			}



			string fontSubtype = urlList.GetKeyValueAsString(PdfNames.Subtype, "");



			// activeVersion true keeps NavigateForm off the name-based ConnectOptions path and the
			// DejaVu Sans fallback.
			NavigateForm(processStore, displayContext, urlList.GetKeyValueAsString(PdfNames.BaseFont, ""),
									  fontSubtype, true, nodeCount);



			LineSettings activeResources = processStore.ReplaceDirectory.AllocateStub;

			if (activeResources == null)//no font face, neither font file
				return null;
			LineManager uploadChange = activeResources.TestNetwork;

			var writeMixin = urlList[PdfNames.CIDToGIDMap] as PdfCosStream;

			if (writeMixin != null)
			{
				PdfStream indicesServices = writeMixin.DecodedStream;

				processStore.UncheckTextFile = new ushort[indicesServices.Length / 2];

				for (int index = 0; index < processStore.UncheckTextFile.Length; index++)
				{
					// Big-endian pairs, one glyph per CID. Bytes 00 05 01 02 give glyph 5 for CID
					// 0 and glyph 258 for CID 1; an odd trailing byte is ignored.
					processStore.UncheckTextFile[index] = (ushort)((indicesServices.ReadByte() << 8) + indicesServices.ReadByte());
				}
			}
			else if (!processStore.ClearTeltanex)
			{
				// Only faces that are not embedded and have no CIDToGIDMap reach this; the
				// ordering string picks FormatStub, and an unlisted ordering leaves it unset.
				activeResources.TestQueue();

				switch (dbUpdate)
				{
					case "Adobe-Japan1":
						processStore.FormatStub = ContextType.ExtractPath("339");
						break;
					case "Adobe-CNS1":
						processStore.FormatStub = ContextType.ExtractPath("372");
						break;
					case "Adobe-GB1":
						processStore.FormatStub = ContextType.ExtractPath("465");
						break;
					case "Adobe-Korea1":
						processStore.FormatStub = ContextType.ExtractPath("502");
						break;
					case "Adobe-Identity":
						processStore.FormatStub = ContextType.ExtractPath("539");
						break;
				}
			}


			processStore.DetachDevice = processStore.ExtractPlugin.AllocateStub;

			// For these two modes the CIDToGIDMap is read again through PdfNumberReader, replacing
			// the array built above.
			if (uploadChange == LineManager.urlList || uploadChange == LineManager.propStoreAvailable)
			{
				var proxyCollection = urlList[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (proxyCollection != null)
				{
					byte[] buffer = new byte[64];
					PdfStream indicesServices = proxyCollection.DecodedStream;

					processStore.UncheckTextFile = new ushort[indicesServices.Length / 2];

					for (int index = 0; index < processStore.UncheckTextFile.Length; index++)
					{
						processStore.UncheckTextFile[index] = PdfNumberReader.ReadUShort(indicesServices, buffer);
					}
				}
			}

			// DW defaults to 1000 and is truncated to ushort before it becomes the default width
			// for codes 0 to 0xffff.
			int defaultWidth = (ushort)urlList.GetKeyValueAsNumber(PdfNames.DW, 1000);
			processStore.DeployControl = new int[] { 0, 0xffff, defaultWidth };

			var extensionElement = urlList[PdfNames.W] as PdfCosArray;

			if (extensionElement != null)
			{
				int insertIndex;

				int startCode, endCode, insertCode;
				PdfCosArray referenceElement = null;

				List<int> viewportCollection = new List<int>();

				int foundIndex = 0;

				int viewportCount = extensionElement.Length;

				// W mixes "c [w1 w2 ...]" and "cfirst clast w" groups, and each is stored as
				// (start, end, width) triples. [1 [500 600] 10 20 700] gives 1,1,500, 2,2,600,
				// 10,20,700.
				for (int index = 0; index + 1 < viewportCount;)
				{
					startCode = (ushort)extensionElement.GetElementAsNumber(index);

					referenceElement = extensionElement[index + 1] as PdfCosArray;

					foundIndex = viewportCollection.Count;

					// Scans triples backward to find where this group's start keeps the list
					// sorted by start code; equal starts go after existing ones.
					for (insertIndex = viewportCollection.Count - 3; insertIndex >= 0; insertIndex -= 3)
					{
						if (startCode >= viewportCollection[insertIndex])
							break;

						foundIndex = insertIndex;
					}

					if (referenceElement != null)
					{
						int dw;
						var elementCount = referenceElement.Length;

						for (dw = 0; dw < elementCount; dw++)
						{
							insertCode = (int)referenceElement.GetElementAsNumber(dw);

							viewportCollection.Insert(foundIndex++, (ushort)(startCode + dw));
							viewportCollection.Insert(foundIndex++, (ushort)(startCode + dw));
							viewportCollection.Insert(foundIndex++, insertCode);
						}

						index += 2;
					}
					else
					{
						// A range group needs three elements, so a truncated tail ends parsing.
						if (index + 2 >= viewportCount)
							break;

						endCode = (int)extensionElement.GetElementAsNumber(index + 1);
						insertCode = (int)extensionElement.GetElementAsNumber(index + 2);

						viewportCollection.Insert(foundIndex++, startCode);
						viewportCollection.Insert(foundIndex++, endCode);
						viewportCollection.Insert(foundIndex++, insertCode);

						index += 3;
					}
				}

				// When the first run does not start at 0, a 0,0,0 triple is put in front.
				if (viewportCollection.Count > 0)
				{
					if (viewportCollection[0] != 0)
						viewportCollection.InsertRange(0, new int[3]);
				}

				processStore.CloneDisk = viewportCollection.ToArray();
			}

			// Same scheme as W, but with five-int entries (start, end, and the three numbers given
			// per code, in order).
			var extensionElement2 = urlList[PdfNames.W2] as PdfCosArray;

			if (extensionElement2 != null)
			{
				int insertIndex;

				int startCode, endCode, widthVertical, heightVertical, widthHorizontal;
				PdfCosArray referenceElement = null;

				List<int> viewportCollection = new List<int>();

				int foundIndex = 0;

				int viewportCount = extensionElement2.Length;

				for (int index = 0; index + 1 < viewportCount;)
				{
					startCode = (ushort)extensionElement2.GetElementAsNumber(index);

					referenceElement = extensionElement2[index + 1] as PdfCosArray;

					foundIndex = viewportCollection.Count;

					for (insertIndex = viewportCollection.Count - 5; insertIndex >= 0; insertIndex -= 5)
					{
						if (startCode >= viewportCollection[insertIndex])
							break;

						foundIndex = insertIndex;
					}

					if (referenceElement != null)
					{
						// Groups of three numbers per code; leftover elements beyond a multiple of
						// three are ignored.
						int dw, elementCount = referenceElement.Length / 3;

						for (dw = 0; dw < elementCount; dw++)
						{
							widthVertical = (int)referenceElement.GetElementAsNumber(3 * dw);
							heightVertical = (int)referenceElement.GetElementAsNumber(3 * dw + 1);
							widthHorizontal = (int)referenceElement.GetElementAsNumber(3 * dw + 2);

							viewportCollection.Insert(foundIndex++, (ushort)(startCode + dw));
							viewportCollection.Insert(foundIndex++, (ushort)(startCode + dw));
							viewportCollection.Insert(foundIndex++, widthVertical);
							viewportCollection.Insert(foundIndex++, heightVertical);
							viewportCollection.Insert(foundIndex++, widthHorizontal);
						}

						index += 2;
					}
					else
					{
						// A range group needs five elements; fewer remaining ends parsing.
						if (index + 4 >= viewportCount)
							break;

						endCode = (int)extensionElement2.GetElementAsNumber(index + 1);
						widthVertical = (int)extensionElement2.GetElementAsNumber(index + 2);
						heightVertical = (int)extensionElement2.GetElementAsNumber(index + 3);
						widthHorizontal = (int)extensionElement2.GetElementAsNumber(index + 4);

						viewportCollection.Insert(foundIndex++, startCode);
						viewportCollection.Insert(foundIndex++, endCode);
						viewportCollection.Insert(foundIndex++, widthVertical);
						viewportCollection.Insert(foundIndex++, heightVertical);
						viewportCollection.Insert(foundIndex++, widthHorizontal);

						index += 5;
					}
				}

				if (viewportCollection.Count > 0)
				{
					if (viewportCollection[0] != 0)
						viewportCollection.InsertRange(0, new int[5]);
				}

				processStore.SaveLine = viewportCollection.ToArray();
			}

			return processStore;
		}

		/// <summary>
		/// Builds a record for a Type3 font from its FontMatrix, FontBBox, encoding, widths and
		/// CharProcs, on a face object cast to MenuManager.
		/// </summary>
		internal static StoreFactory UncheckPlugin(PdfCosDictionary urlList)
		{
			string sourceAvailable = urlList.GetKeyValueAsString(PdfNames.BaseFont, "");

			var JoinConfig = new StoreFactory();

			JoinConfig.ReplaceDirectory = ClientProvider.NavigateActivity(null, "renders", "", 0, false, false, false);

			var mixedResources = (MenuManager)JoinConfig.ReplaceDirectory.AllocateStub;

			var matrix = urlList[PdfNames.FontMatrix] as PdfCosArray;

			// Only a six-element FontMatrix and a four-element FontBBox are taken; otherwise the
			// face's existing ShowNode and ToggleEmulator are used as they are.
			if (matrix != null && matrix.Length == 6)
			{
				double[] elementCount = ServerSet.TestPartition(matrix);

				mixedResources.ShowNode = new PdfMatrix(elementCount[0], elementCount[1], elementCount[2], elementCount[3],
													  elementCount[4], elementCount[5]);
			}

			var showHeight = urlList[PdfNames.FontBBox] as PdfCosArray;

			if (showHeight != null && showHeight.Length == 4)
				mixedResources.ToggleEmulator = ServerSet.TestPartition(showHeight);


			// The box is mapped through the font matrix, so later code sees it in the matrix's
			// output space.
			mixedResources.ToggleEmulator = mixedResources.ShowNode.TransformRectangle(mixedResources.ToggleEmulator[0],
				mixedResources.ToggleEmulator[1], mixedResources.ToggleEmulator[2], mixedResources.ToggleEmulator[3]);


			// Must run before DisconnectPage, which reads the glyph names stored here when Widths
			// is missing.
			SearchAspect(JoinConfig, urlList);

			// Widths are in glyph space, so M11 times 1000 converts them. With M11 0.01 the scale
			// is 10 and a width of 50 becomes 500.
			DisconnectPage(JoinConfig, urlList, mixedResources.ShowNode.M11 * 1000);


			var processKeywords = urlList[PdfNames.CharProcs] as PdfCosDictionary;

			// CharProcs are attached last; without the dictionary the face gets no glyph
			// procedures.
			if (processKeywords != null)
				mixedResources.AttachPartition(processKeywords);

			return JoinConfig;
		}
	}
}
