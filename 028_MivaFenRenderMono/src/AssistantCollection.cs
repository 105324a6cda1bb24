/*
 * Builds a DriveInfo rendering record from a PDF font dictionary. There are three entry points:
 * simple fonts (RebuildXmlFile), composite fonts through their first descendant (ProcessBookmark,
 * then SelectToolbox), and Type3 fonts (FindConnection). Each path first loads a font object into
 * GenerateWindow through BuilderCollection.AttachDialog, using an embedded font stream, an entry
 * of the PdfFontSubstitution table, or a lookup by name. SearchToolbox then turns the cmap
 * subtable and the PDF Encoding into a 256-entry code-to-glyph table. ListActivity, or the W and
 * W2 parsing for composite fonts, builds the flat width arrays. The font must be loaded before the
 * encoding step, and the encoding step must run before widths, because the width fallback reads
 * the glyph names that SearchToolbox stores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Services;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics.Fonts;


namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds only static helpers; an instance carries no state.
	/// </summary>
	internal class AssistantCollection
	{
		
		public AssistantCollection()
		{
		}
		
		
		/// <summary>
		/// Takes the BaseFont and Subtype of a simple font. If a FontDescriptor is present,
		/// SplitImage picks the font source; otherwise the font is loaded by name. Returns null
		/// when no font object was obtained, and otherwise fills in encoding and widths.
		/// </summary>
		internal static DriveInfo RebuildXmlFile(PdfCosDictionary wrapper, PdfFontSubstitution pathEnabled)
		{
			string name = wrapper.GetKeyValueAsString(PdfNames.BaseFont, "");
			string sessionSet = wrapper.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is absent or is a name rather than a dictionary. It is only used
			// on the no-descriptor path, where it becomes the last flag passed to PublishTeltanex;
			// the descriptor path passes false instead.
			bool previousSession = wrapper[PdfNames.Encoding] as PdfCosDictionary == null;

			DriveInfo managerHeader = new DriveInfo();

			PdfCosDictionary previousVersion = wrapper[PdfNames.FontDescriptor] as PdfCosDictionary; 

			if(previousVersion != null)
				SplitImage(managerHeader, previousVersion, name, sessionSet, false, pathEnabled);
			else
			{
				// A font named Symbol takes the same flag as a font without an Encoding
				// dictionary, even if it has one.
				if(name == "Symbol")
				{
					previousSession = true;
				}
				PublishTeltanex(managerHeader, name, false, previousSession);
			}

			// Without a loaded font object there is nothing to map codes to, so the caller gets
			// null and no encoding or widths are built.
			if(managerHeader.GenerateWindow.SelectToolbox == null)
				return null;

			// This order matters: when Widths is missing, ListActivity looks up widths by the
			// glyph names that SearchToolbox has just stored in IncreasePane.
			SearchToolbox(managerHeader, wrapper);
			ListActivity(managerHeader, wrapper);

			return managerHeader;
		}


		/// <summary>
		/// Handles a Type0 font by delegating to SelectToolbox with its first DescendantFonts
		/// entry, plus the top-level Encoding and ToUnicode objects.
		/// </summary>
		internal static DriveInfo ProcessBookmark(PdfCosDictionary wrapper, PdfFontSubstitution pathEnabled)
		{			
			PdfCosArray previousSession = wrapper[PdfNames.DescendantFonts] as PdfCosArray;
	
			// A missing or empty DescendantFonts array, or a first element that is not a
			// dictionary, yields null.
			if(previousSession == null || previousSession.Length == 0)
				return null;

			PdfCosDictionary sessionSet = previousSession[0] as PdfCosDictionary;

			if(sessionSet == null)
				return null;

			string managerHeader = sessionSet.GetKeyValueAsString(PdfNames.Subtype, "");
			// Only fonts whose first descendant is CIDFontType0 or CIDFontType2 are handled. All
			// other composite fonts return null.
			if(managerHeader != "CIDFontType0" && managerHeader != "CIDFontType2")
				return null;

			PdfCosObject previousVersion = wrapper[PdfNames.Encoding];
			PdfCosStream isOpenSession = wrapper[PdfNames.ToUnicode] as PdfCosStream;

			string previousSet = wrapper.GetKeyValueAsString(PdfNames.BaseFont, "");
			string session = sessionSet.GetKeyValueAsString(PdfNames.BaseFont, "");

			// Writes the Type0 BaseFont into the parsed descendant dictionary, so that later
			// lookups by name see the top-level name. For example, if the Type0 name is X and the
			// descendant says Y, the descendant is changed to X.
			if(previousSet != session)
				sessionSet[PdfNames.BaseFont] = new PdfCosName(previousSet);

			return SelectToolbox(sessionSet, previousVersion, isOpenSession, pathEnabled);
		}


		/// <summary>
		/// Copies descriptor metrics into the record and then picks one font source, in this
		/// priority: the substitution entry "Symbol", then name+"-extended", then an embedded
		/// FontFile, FontFile2 or FontFile3, then the substitution entry for the name, then
		/// "doublestruck", then a name lookup through BitmapSet, and finally DisposeSelection. The
		/// flag previousSession is true on the CID path.
		/// </summary>
		private static void SplitImage(DriveInfo wrapper, PdfCosDictionary pathEnabled, string sessionSet, string managerHeader, bool previousSession, PdfFontSubstitution previousVersion)
		{
			// The descriptor FontName is used as the font name only when BaseFont was empty.
			// Substitution keys are still built from the original BaseFont.
			string close1 = sessionSet;
			if(close1 == "")
				close1 = pathEnabled.GetKeyValueAsString(PdfNames.FontName, "");

			// Flags keeps the descriptor's bit set. SearchToolbox later tests the value 4, which
			// is the Symbolic flag of the PDF font descriptor.
			wrapper.CloneAspect = (int)pathEnabled.GetKeyValueAsNumber(PdfNames.Flags, 0);

			wrapper.BatchBuildTemplate = pathEnabled.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			wrapper.InsertStore = pathEnabled.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			wrapper.ProcessRegistry = pathEnabled.GetKeyValueAsNumber(PdfNames.Descent, 0);
			wrapper.SelectSolution = pathEnabled.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			wrapper.UpdateNode = pathEnabled.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			wrapper.CloseServer = pathEnabled.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream isOpenSession = pathEnabled[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream previousSet = pathEnabled[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream close2 = pathEnabled[PdfNames.FontFile3] as PdfCosStream;

			// The first present stream wins, in the order FontFile, FontFile2, FontFile3.
			// SelectReference records whether embedded font data exists, and the encoding step
			// later branches on it.
			PdfCosStream session = isOpenSession != null ? isOpenSession : previousSet != null ? previousSet : close2;
			wrapper.SelectReference = session!=null;
			// If the substitution table has a "Symbol" key, this branch is taken for any font,
			// ahead of embedded data. The first time, the font is loaded and this record is cached
			// under the key; later fonts reuse only the cached GenerateWindow, so the substitute
			// is parsed once. SelectReference is cleared because the glyphs do not come from the
			// PDF.
			if(previousVersion != null && previousVersion.Mappings.ContainsKey("Symbol"))
			{
				if(!previousVersion.SplitImage.ContainsKey("Symbol"))
				{
					PublishBitmap(wrapper, close1, managerHeader, previousVersion.Mappings["Symbol"], false, previousSession);
					previousVersion.SplitImage["Symbol"] = wrapper;
				}
				wrapper.GenerateWindow = previousVersion.SplitImage["Symbol"].GenerateWindow;
				wrapper.SelectReference = false;
			}
			else if(previousVersion != null && previousVersion.Mappings.ContainsKey(sessionSet + "-extended"))
			{
				if(!previousVersion.SplitImage.ContainsKey(sessionSet + "-extended"))
				{
					var extended = PublishBitmap(wrapper, close1, managerHeader, previousVersion.Mappings[sessionSet + "-extended"], false, previousSession);
					previousVersion.SplitImage[sessionSet + "-extended"] = wrapper;
				}
				wrapper.GenerateWindow = previousVersion.SplitImage[sessionSet + "-extended"].GenerateWindow;
				wrapper.SelectReference = false;
			}
			else if(session != null)
			{
				// Embedded data goes through the stream overload of PublishBitmap, which sets
				// SelectReference to true.
				var bitmap = PublishBitmap(wrapper, close1, managerHeader, session, previousSession);
			}
			else if(previousVersion != null && previousVersion.Mappings.ContainsKey(sessionSet))
			{
				if(!previousVersion.SplitImage.ContainsKey(sessionSet))
				{
					var bitmap = PublishBitmap(wrapper, close1, managerHeader, previousVersion.Mappings[sessionSet], false, previousSession);
					previousVersion.SplitImage[sessionSet] = wrapper;
				}
				wrapper.GenerateWindow = previousVersion.SplitImage[sessionSet].GenerateWindow;
				wrapper.SelectReference = false;
			}
			else if(previousVersion != null && previousVersion.Mappings.ContainsKey("doublestruck"))
			{
				if(!previousVersion.SplitImage.ContainsKey("doublestruck"))
				{
					var doubleStruct = PublishBitmap(wrapper, close1, managerHeader, previousVersion.Mappings["doublestruck"], false, previousSession);
					previousVersion.SplitImage["doublestruck"] = wrapper;
				}
				wrapper.GenerateWindow = previousVersion.SplitImage["doublestruck"].GenerateWindow;
				wrapper.SelectReference = false;
			}
			else if(!previousSession && BitmapSet.CloseSelection(close1) && managerHeader != "MMType1")
			{
				PublishTeltanex(wrapper, sessionSet, true, false);
			}
			else
			{
				DisposeSelection(wrapper, sessionSet, managerHeader, true, previousSession);
			} 

			// When nothing could be loaded, a simple font falls back to the font named "Alpha".
			// The CID path gets no fallback, so SelectToolbox then returns null.
			if(wrapper.GenerateWindow == null || wrapper.GenerateWindow.SelectToolbox == null)
			{
				if(!previousSession)
					PublishTeltanex(wrapper, "Alpha", false, false);
			}
		}


		/// <summary>
		/// Loads a font by name only, with no stream and an empty subtype, and clears
		/// SelectReference. When a font object results, its AttachPartition value replaces the
		/// descriptor Flags, so the symbolic test in SearchToolbox follows the loaded font.
		/// </summary>
		private static void PublishTeltanex(DriveInfo wrapper, string pathEnabled, bool sessionSet, bool managerHeader)
		{
			wrapper.SelectReference = false;

			wrapper.GenerateWindow = BuilderCollection.AttachDialog(null, "", pathEnabled, 0, true, false, managerHeader);

			if(wrapper.GenerateWindow.SelectToolbox != null)
				wrapper.CloneAspect = wrapper.GenerateWindow.SelectToolbox.AttachPartition;
		}


		/// <summary>
		/// Loads a font by name together with the PDF subtype. The CID flag is forwarded as the
		/// sixth argument of AttachDialog.
		/// </summary>
		private static void DisposeSelection(DriveInfo wrapper, string pathEnabled, string sessionSet, bool managerHeader, bool previousSession)
		{
			wrapper.SelectReference = false;
			wrapper.GenerateWindow = BuilderCollection.AttachDialog(null, sessionSet, pathEnabled, 0, true, previousSession, false);
		}


		/// <summary>
		/// Takes the subtype from the font stream's own Subtype entry when it has one (for example
		/// on FontFile3), otherwise keeps the descriptor subtype. It then hands over the decoded
		/// stream and marks the font as embedded.
		/// </summary>
		private static bool PublishBitmap(DriveInfo wrapper, string pathEnabled, string sessionSet, PdfCosStream managerHeader, bool previousSession)
		{
			sessionSet = ((PdfCosDictionary)(managerHeader)).GetKeyValueAsString(PdfNames.Subtype, sessionSet);
			Stream gray = managerHeader.DecodedStream;
			return PublishBitmap(wrapper, pathEnabled, sessionSet, gray, true, previousSession);
		}


		/// <summary>
		/// Saves and restores the stream Position around AttachDialog, so the same stream object
		/// can be read again from where it was.
		/// </summary>
		private static bool PublishBitmap(DriveInfo wrapper, string pathEnabled, string sessionSet, Stream managerHeader, bool previousSession, bool previousVersion)
		{
			long pos = managerHeader.Position;
			wrapper.SelectReference = previousSession;
			wrapper.GenerateWindow = BuilderCollection.AttachDialog(managerHeader, sessionSet, pathEnabled, 0, true, previousVersion, false);
			managerHeader.Position = pos;

			return wrapper.GenerateWindow != null;
		}



		/// <summary>
		/// Chooses a cmap subtable, builds the glyph-name array for codes 0 to 255 from the PDF
		/// Encoding, and resolves each code to a glyph index in CopyConfig. The method relies on
		/// GenerateWindow.SelectToolbox being loaded.
		/// </summary>
		private static void SearchToolbox(DriveInfo wrapper, PdfCosDictionary pathEnabled)
		{
			Selection menu = wrapper.GenerateWindow.SelectToolbox;
			int num = 0;

			bool doubleStruct = (wrapper.CloneAspect & 4) == 4;

			// Starts from the first subtable. The loop runs over all subtables without breaking,
			// so the last match wins. For example, with subtables (1,0) and then (3,1) in wrapper
			// mode, (3,1) is kept.
			OtfEncodingRecordTable bitmapWindow = null;
			if(menu.DisconnectBitmap != null)
			{
				if(menu.DisconnectBitmap.Length != 0)
					bitmapWindow = menu.DisconnectBitmap[0];
			}
			ReferenceStream enumerator = menu.EditPackage;


			if(menu.DisconnectBitmap != null)
			{
				for(num = 0; num < menu.DisconnectBitmap.Length; num++)
				{
					OtfEncodingRecordTable edit = menu.DisconnectBitmap[num];
		
					// Search for the wanted platform
					if(enumerator == ReferenceStream.pathEnabled)
					{
						// In the first mode, platform 7 or the (3,1) subtable is accepted.
						if(edit.PlatformID == 7)
						{
							bitmapWindow = edit;
						}
						else if(edit.PlatformID == 3)
						{
							if(edit.EncodingID == 1)
							{

								bitmapWindow = edit;
							}
						}
						
					}
					else if(enumerator == ReferenceStream.wrapper)
					{
						// In wrapper mode, (1,0) and (3,1) are accepted. The (3,0) subtable is
						// accepted only when the font is symbolic.
						if(edit.PlatformID == 1)
						{
							if(edit.EncodingID == 0)
							{
								bitmapWindow = edit;
								continue;
							}
						}
						if(edit.PlatformID == 3)
						{
							if(edit.EncodingID == 1)
							{
								bitmapWindow = edit;
								continue;
							}
						}


						if(doubleStruct)
						{
							if(edit.PlatformID == 3)
							{
								if(edit.EncodingID == 0)
								{
									bitmapWindow = edit;
								}
							}
						}
					}
					
				}
			}


			if(bitmapWindow != null)
			{
				menu.DeleteMenu = bitmapWindow;
			}

			// We check if an encoding is used
			int range = 0;

			// image holds the glyph index for each single-byte code; managerHeader holds the glyph
			// name for each code, or null.
			ushort[] image = new ushort[256];
			string[] managerHeader = new string[256];

			// A named Encoding supplies the whole name table directly.
			PdfCosName previousVersion = pathEnabled[PdfNames.Encoding] as PdfCosName;
			if(previousVersion != null)
			{
				managerHeader = XmlFileResolver.ListActivity(previousVersion.Value);
			}
			else 
			{
                PdfCosDictionary fileWatcher = pathEnabled[PdfNames.Encoding] as PdfCosDictionary;
				if(fileWatcher != null)
				{
					// For an Encoding dictionary, BaseEncoding comes first. A non-embedded,
					// non-symbolic font otherwise gets StandardEncoding. If neither applies, the
					// table starts all null.
					PdfCosName process = fileWatcher[PdfNames.BaseEncoding] as PdfCosName;
					if(process != null)
					{
						managerHeader = XmlFileResolver.ListActivity(process.Value);
					}
					else if(!wrapper.SelectReference && !doubleStruct)
						managerHeader = XmlFileResolver.ListActivity("StandardEncoding");
					// Applying encoding differences if present
					PdfCosArray session = fileWatcher[PdfNames.Differences] as PdfCosArray;
					if(session != null)
					{
                        // In Differences, a number sets the current code and each following name
                        // fills the next code. For example, [65 A B] sets codes 65 and 66. The
                        // first character of each name is removed, and names of length one or less
                        // are skipped. Names outside 0..255 are dropped without advancing the
                        // code.
                        for (num = 0; num < session.Length; num++)
						{
							PdfCosNumber close = session[num] as PdfCosNumber;
							if(close != null)
								range = (int)close.Value;

                            PdfCosName notch = session[num] as PdfCosName;
							if(notch != null && range >= 0 && range < managerHeader.Length)	// Making sure the specified index position exists in encoder
							{
								if(notch.Value.Length > 1)
									managerHeader[range++] = notch.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					// Falling back to a standard encoding if none specified
					if(wrapper.SelectReference && wrapper.GenerateWindow.SelectToolbox.EditPackage == ReferenceStream.pathEnabled)
					{
						// An embedded font in the first mode without an Encoding entry keeps the
						// built-in glyph names of the font object.
						managerHeader = (wrapper.GenerateWindow.SelectToolbox as PaneEditor).IncreasePane;
					}	
					else if(!wrapper.SelectReference && !doubleStruct)
						managerHeader = XmlFileResolver.ListActivity("StandardEncoding");

					else if(wrapper.GenerateWindow.SelectToolbox.OrderIcon == "ZapfDingbats")
						managerHeader = XmlFileResolver.ListActivity("PdfDocEncoding");
					else if(wrapper.GenerateWindow.SelectToolbox.OrderIcon == "Symbol")
						managerHeader = XmlFileResolver.ListActivity("Symbol");
				}
			}

			menu.IncreasePane = managerHeader;


			// Each code first maps straight through the cmap. The name-based branches below
			// overwrite only the codes that have a name.
			for (num = 0; num < 256; num++)
			{
				image[num] = (ushort)menu.OpenReference(num);
			}

			// The PDF Subtype can override the lookup mode chosen from the font object.
			// TemplateSite supplies its own mode, and LineTree forces wrapper mode even after
			// that. Any other subtype keeps the mode of the font object.
			string close1 = pathEnabled.GetKeyValueAsString(PdfNames.Subtype, "");
			if(close1 == "TrueType")
			{
				enumerator = ReferenceStream.pathEnabled;

				if(menu is TemplateSite)
					enumerator = (menu as TemplateSite).SearchContext;
				if(menu is LineTree)
				{
					enumerator = ReferenceStream.wrapper;
				}
			}
			else if(close1 == "Type1")
			{
				enumerator = ReferenceStream.pathEnabled;

				if(menu is TemplateSite)
					enumerator = (menu as TemplateSite).SearchContext;
				if(menu is LineTree)
				{
					enumerator = ReferenceStream.wrapper;
				}
			}
			else if(close1 == "MMType1")
			{
				if(menu is BitmapSet || menu is MenuItemList)
					enumerator = ReferenceStream.pathEnabled;
				
				else if(menu is TemplateSite)
					enumerator = (menu as TemplateSite).SearchContext;
				else enumerator = ReferenceStream.wrapper;
			}
            else if(close1 == "CIDFontType0")
            {
				enumerator = ReferenceStream.pathEnabled;
			}
            else if(close1 == "CIDFontType02")
            {
				enumerator = ReferenceStream.wrapper;
			}
				
			// Name mode looks up each named code by glyph name. Codes without a name keep the
			// direct cmap result.
			if(enumerator == ReferenceStream.pathEnabled)
			{
				for(num = 0; num < 256; num ++)
				{
					if(managerHeader[num] != null)
					{
						image[num] = (ushort)menu.OpenActivator(managerHeader[num]);
					}
				}
			}
			else if(enumerator == ReferenceStream.wrapper)
			{
				// For a non-symbolic font with a platform 3 subtable, each name is converted to a
				// Unicode value through the Adobe Glyph List. A name the list does not know gives
				// glyph 0.
				if(!doubleStruct && menu.DeleteMenu != null && menu.DeleteMenu.PlatformID == 3)
				{
					for(num = 0; num < 256; num ++)
					{
						if(managerHeader[num] != null)
						{
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(managerHeader[num]);
							if(unicode == 0)
							{
								// no glyph
								image[num] = 0;
							}
							else
							{
								image[num] = (ushort) menu.OpenReference(unicode);
							}
						}
					}
				}
				else if(!doubleStruct && menu.DeleteMenu != null && menu.DeleteMenu.PlatformID == 1)
				{
					for(num = 0; num < 256; num++)
					{
						if(managerHeader[num] != null)
						{
							range = Array.IndexOf(XmlFileResolver.sessionSet, managerHeader[num]);
							if(range <= 0)
								image[num] = (ushort) menu.OpenActivator(managerHeader[num]);
							else
								image[num] = (ushort) menu.OpenReference(range);
						}
					}
				}
				else if(menu.DeleteMenu == null || menu.DeleteMenu.Encoding != PdfFontEncoding.Symbol)
				{
					for(num = 0; num < 256; num++)
					{
						if(managerHeader[num] != null)
						{
							image[num] = (ushort) menu.OpenActivator(managerHeader[num]);
							// We try again, to see if there's something in mac encoding
							if(image[num] == 0)
							{
								image[num] = (ushort) menu.OpenReference(num);
							}
						}
					}
				}
			}

			// Codes that have a glyph but no name are given a name, from IncreasePane if it has
			// one at that position, otherwise from XmlFileResolver.previousSession.
			for(num = 0; num < 256; num ++)
			{
				if(image[num] != 0 && managerHeader[num] == null)
				{
					if(menu.IncreasePane != null)
					{
						if(menu.IncreasePane[num] != null)
						{
							managerHeader[num] = menu.IncreasePane[num];
							continue;
						}
					}
                    managerHeader[num] = XmlFileResolver.previousSession[num];
				}
			}
			menu.IncreasePane = managerHeader;

			// CopyConfig is the final code-to-glyph table. When Encoding was a name, that name is
			// recorded on the CheckToolbar built here.
			wrapper.CopyConfig = image;

			wrapper.CheckToolbar = CommandSerializer.CloneAspect(true, 1);
			if(previousVersion != null)
				wrapper.CheckToolbar.SearchToolbox = previousVersion.Value;
		}


		/// <summary>
		/// Simple fonts keep their widths unscaled.
		/// </summary>
		private static void ListActivity(DriveInfo wrapper, PdfCosDictionary pathEnabled)
		{
			ListActivity(wrapper, pathEnabled, 1);
		}


		/// <summary>
		/// Writes MissingWidth into DisconnectStub[2]. It then builds ProcessOutline as triplets of
		/// first code, last code and width, with each width multiplied by sessionSet. For example,
		/// FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333,
		/// 34,34,408].
		/// </summary>
		private static void ListActivity(DriveInfo wrapper, PdfCosDictionary pathEnabled, double sessionSet)
		{
			wrapper.DisconnectStub[2] = (ushort)wrapper.CloseServer;
			PdfCosArray previousVersion = pathEnabled[PdfNames.Widths] as PdfCosArray;

			if(previousVersion != null)
			{
				int managerHeader = (int) pathEnabled.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int previousSession = (int) pathEnabled.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An invalid range is collapsed to code 0 only, so at most the first width is
				// used.
				if(managerHeader < 0 || previousSession > 255 || managerHeader > previousSession)
					managerHeader = previousSession = 0;	// Dropping the range is invalid

				int sessionSet_prev = 0;

				wrapper.ProcessOutline = new int[3*(previousSession - managerHeader + 1)];
				int close2 = previousSession - managerHeader + 1;
				// The array is sized for the declared range but filled only as far as Widths
				// reaches. With FirstChar 0, LastChar 3 and two widths, the last two triplets stay
				// all zero.
				if(close2 > previousVersion.Length)	// Some PDFs don't declare all glyphs
					close2 = previousVersion.Length;

				for(int sessionSet_cur = 0; sessionSet_cur < close2; sessionSet_cur++)
				{
					sessionSet_prev = (int)(previousVersion.GetElementAsNumber(sessionSet_cur)*sessionSet);
					wrapper.ProcessOutline[3*sessionSet_cur] = (sessionSet_cur + managerHeader);
					wrapper.ProcessOutline[3*sessionSet_cur + 1] = (sessionSet_cur + managerHeader);
					wrapper.ProcessOutline[3*sessionSet_cur + 2] = sessionSet_prev;
				}
			}
			else
			{
				// Without Widths, a default width of 1000 covers codes 0 to 0xffff, and
				// BitmapSet.ChangePackage supplies widths from the BaseFont (Courier if empty) and
				// the glyph names found by SearchToolbox.
				wrapper.DisconnectStub = new int[]{0, 0xffff, 1000};
                
				string managerHeader = pathEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
				if(managerHeader == "")
					managerHeader = "Courier";
                
				wrapper.ProcessOutline = BitmapSet.ChangePackage(managerHeader, wrapper.GenerateWindow.SelectToolbox.IncreasePane);
			}
		}


		/// <summary>
		/// Builds the record for a CIDFont descendant: the CMap from the Type0 Encoding, the font
		/// program through SplitImage on the CID path, CIDToGIDMap or a collection mapping, the DW
		/// default, and the W and W2 metrics. Returns null without a FontDescriptor or a loaded
		/// font object.
		/// </summary>
		private static DriveInfo SelectToolbox(PdfCosDictionary wrapper, PdfCosObject pathEnabled, PdfCosStream sessionSet, PdfFontSubstitution managerHeader)
		{
			DriveInfo previousVersion = new DriveInfo();

			// Test for the presence of the FontDescriptor dictionary
			PdfCosDictionary previousSession = wrapper[PdfNames.FontDescriptor] as PdfCosDictionary;
			if(previousSession == null)
				return null;

			string sessionSet_registry = "";

			// Look for an encoding
			PdfCosDictionary close = wrapper[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if(close != null)
			{
				string managerHeader_reg = close.GetKeyValueAsString(PdfNames.Registry, "");
				string pathEnabled_ord = close.GetKeyValueAsString(PdfNames.Ordering, "");

				// Forms the collection key from Registry and Ordering, for example "Adobe-Japan1".
				// It is used below when no CIDToGIDMap exists.
				sessionSet_registry = managerHeader_reg + "-" + pathEnabled_ord;
			}

			PdfCosName editPackage = pathEnabled as PdfCosName;
			if(editPackage != null)
			{
				// Identity-H and Identity-V get built-in CMaps that differ only in the first flag.
				// Any other name is looked up as a named CMap.
				if(editPackage.Value == "Identity-H")	// Default encoding for TrueType CIDFonts
					previousVersion.CheckToolbar = CommandSerializer.CloneAspect(true, 2);
				else if(editPackage.Value == "Identity-V")
					previousVersion.CheckToolbar = CommandSerializer.CloneAspect(false, 2);
				else previousVersion.CheckToolbar = CommandSerializer.UpdateNode(editPackage.Value);
			}
			else if(pathEnabled is PdfCosStream)
			{
				PdfCosName VC = ((pathEnabled as PdfCosStream)[PdfNames.CMapName]) as PdfCosName;
				if(VC != null)
				{
					if(VC.Value == "Identity")	// Default encoding for TrueType or CFF CIDFonts
					{
                        // For an embedded CMap stream, only the Identity and Identity-H names are
                        // special-cased. Any other stream is parsed by BatchBuildTemplate.
                        previousVersion.CheckToolbar = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40389));
					}
					else if(VC.Value == "Identity-H")
						previousVersion.CheckToolbar = CommandSerializer.CloneAspect(true, 2);
				}
				// We try to create a cmap from the encoding stream
				if(previousVersion.CheckToolbar == null)
					previousVersion.CheckToolbar = CommandSerializer.BatchBuildTemplate(pathEnabled as PdfCosStream);
			}


			string version = wrapper.GetKeyValueAsString(PdfNames.Subtype, "");
			// Passing true selects the CID path in SplitImage, so the "Alpha" fallback is skipped
			// and a failed load ends in the null check below.
			SplitImage(previousVersion, previousSession, wrapper.GetKeyValueAsString(PdfNames.BaseFont, ""), version, true, managerHeader);

			Selection fontCache = previousVersion.GenerateWindow.SelectToolbox;
			if(fontCache == null)
				return null;



			ReferenceStream sessions = fontCache.EditPackage;

			PdfCosStream reference = wrapper[PdfNames.CIDToGIDMap] as PdfCosStream;
			if(reference != null)
			{
				PdfStream stream = reference.DecodedStream;
				// CIDToGIDMap holds one big-endian 16-bit glyph index per CID, so bytes 0x01 0x2C
				// give glyph 300 for that CID. An odd trailing byte is ignored.
				previousVersion.CopyConfig = new ushort[stream.Length/2];
				for(int num = 0; num < previousVersion.CopyConfig.Length; num++)
				{
					previousVersion.CopyConfig[num] = (ushort)((stream.ReadByte()<<8) + stream.ReadByte());
				}
			}
			else
			{
				// No CIDToGIDMap
				if(!previousVersion.SelectReference)
				{
					// A non-embedded font without a map is prepared through IncreaseBookmark. It
					// then gets a collection mapping for the five registry-ordering pairs listed;
					// any other collection leaves BuildNetwork unset.
					fontCache.IncreaseBookmark();
					if(sessionSet_registry == "Adobe-GB1")
					{
						previousVersion.BuildNetwork = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40546));
					}
					else if(sessionSet_registry == "Adobe-Japan1")
					{
						previousVersion.BuildNetwork = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40579));
					}
					else if(sessionSet_registry == "Adobe-CNS1")
					{
						previousVersion.BuildNetwork = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40610));
					}
					else if(sessionSet_registry == "Adobe-Korea1")
					{
						previousVersion.BuildNetwork = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40647));
					}
					else if(sessionSet_registry == "Adobe-Identity")
					{
						previousVersion.BuildNetwork = CommandSerializer.UpdateNode(BitmapSerializer.ProcessBookmark(40684));
					}
				}
			}

			previousVersion.DeployPackage = previousVersion.CheckToolbar.SelectToolbox;

        
			// For font objects in wrapper or sessionSet mode, the map is read again with
			// PdfNumberReader, and this replaces the table built above.
			if(sessions == ReferenceStream.wrapper || sessions == ReferenceStream.sessionSet)
			{
				PdfCosStream doubleStruct = wrapper[PdfNames.CIDToGIDMap] as PdfCosStream;
				if(doubleStruct != null)
				{
					byte[] bitmapWindow = new byte[64];
					PdfStream stream = doubleStruct.DecodedStream;
					previousVersion.CopyConfig = new ushort[stream.Length/2];
					for(int num = 0; num < previousVersion.CopyConfig.Length; num++)
					{
                        previousVersion.CopyConfig[num] = PdfNumberReader.ReadUShort(stream, bitmapWindow);
                    }
				}
			}

			// DW, defaulting to 1000, is the width for every CID from 0 to 0xFFFF that W does not
			// list.
			ushort notch = (ushort)(wrapper.GetKeyValueAsNumber(PdfNames.DW, 1000));
			previousVersion.DisconnectStub = new int[]{0, 0xFFFF, notch};


			// Flattens W into sorted triplets of first CID, last CID and width. The form c [w1 w2
			// ...] gives one triplet per CID; the form first last w gives one triplet. For
			// example, [10 [500 600] 1 5 300] yields [1,5,300, 10,10,500, 11,11,600].
			PdfCosArray jump = wrapper[PdfNames.W] as PdfCosArray;
			if(jump != null)
			{

				int index = 0, end = 0, startCid = 0, pos = 0;

				PdfCosArray array = null;
				
				List<int> range = new List<int>();
				int sprite = 0;

				int count = jump.Length;
				for(pos = 0; pos + 1 < count;)
				{
					startCid = (ushort)jump.GetElementAsNumber(pos); 

					array = jump[pos+1] as PdfCosArray;

					sprite = range.Count;
					// Scans back over existing triplets to the last one whose start is not greater
					// than the new start, and inserts after it. This keeps the list ordered by
					// start even when W lists CIDs out of order.
					for(int clip = range.Count - 3; clip >= 0; clip -= 3)
					{
						if(startCid >= range[clip])
						{
							break;
						}
						sprite = clip;
					}

					if(array != null)	 
					{
						int end_pos = array.Length;
						for(index = 0; index < end_pos; index++)
						{
							end = (int)array.GetElementAsNumber(index);
							range.Insert(sprite++, (ushort)(startCid + index));
							range.Insert(sprite++, (ushort)(startCid + index));
							range.Insert(sprite++, end);
						}
						pos += 2;
					}
					else
					{
						// A range form missing its width ends parsing, and whatever was read so
						// far is kept.
						if(pos + 2 >= count)
							break;

						index = (int)jump.GetElementAsNumber(pos + 1);
						end = (int)jump.GetElementAsNumber(pos + 2);

						range.Insert(sprite++, startCid);
						range.Insert(sprite++, index);
						range.Insert(sprite++, end);
						pos += 3;
					}
				}
				// When the first triplet does not start at 0, a zero triplet is added in front. In
				// the example above this gives [0,0,0, 1,5,300, ...].
				if(range.Count > 0 && range[0] != 0)
					range.InsertRange(0, new int[3]);	// We add a pointer to a first empty entry

				previousVersion.ProcessOutline = range.ToArray();
			}

			// Flattens W2 vertical metrics into sorted groups of five: first CID, last CID,
			// vertical width, and the two origin values. The array form takes its elements three
			// at a time and ignores a remainder; the range form needs five entries.
			PdfCosArray jump2 = wrapper[PdfNames.W2] as PdfCosArray;
			if(jump2 != null)
			{

				int index = 0, bitmapWindow = 0, sprite = 0, edit = 0, widx = 0, clip = 0, listActivity = 0, cid = 0;

				PdfCosArray pathEnabled_array = null;

				List<int> metrics = new List<int>();
				int managerHeader_ins = 0;

				int iconMenu = jump2.Length;
				for(listActivity = 0; listActivity + 1 < iconMenu;)
				{
					cid = (ushort)jump2.GetElementAsNumber(listActivity); 

					pathEnabled_array = jump2[listActivity+1] as PdfCosArray;

					managerHeader_ins = metrics.Count;
					// The same backward scan as for W, stepping five entries at a time, keeps the
					// groups ordered by starting CID.
					for(edit = metrics.Count - 5; edit >= 0; edit -= 5)
					{
						if(cid >= metrics[edit])
						{
							break;
						}
						managerHeader_ins = edit;
					}

					if(pathEnabled_array != null)	 
					{
						int tripletCount = pathEnabled_array.Length/3;
						for(sprite = 0; sprite < tripletCount; sprite ++)
						{
							index = (int)pathEnabled_array.GetElementAsNumber(3*sprite);
							widx = (int)pathEnabled_array.GetElementAsNumber(3*sprite + 1);
							clip = (int)pathEnabled_array.GetElementAsNumber(3*sprite + 2);

							metrics.Insert(managerHeader_ins++, (ushort)(cid + sprite));
							metrics.Insert(managerHeader_ins++, (ushort)(cid + sprite));
							metrics.Insert(managerHeader_ins++, index);
							metrics.Insert(managerHeader_ins++, widx);
							metrics.Insert(managerHeader_ins++, clip);
						}
						listActivity += 2;
					}
					else
					{
						if(listActivity + 4 >= iconMenu)
							break;

						bitmapWindow = (int)jump2.GetElementAsNumber(listActivity + 1);
						index = (int)jump2.GetElementAsNumber(listActivity + 2);
						widx = (int)jump2.GetElementAsNumber(listActivity + 3);
						clip = (int)jump2.GetElementAsNumber(listActivity + 4);

						metrics.Insert(managerHeader_ins++, cid);
						metrics.Insert(managerHeader_ins++, bitmapWindow);
						metrics.Insert(managerHeader_ins++, index);
						metrics.Insert(managerHeader_ins++, widx);
						metrics.Insert(managerHeader_ins++, clip);
						listActivity += 5;
					}
				}
				// As with W, a zero group of five is added in front when the first group does not
				// start at CID 0.
				if(metrics.Count > 0 && metrics[0] != 0)
					metrics.InsertRange(0, new int[5]);	// We add a pointer to a first empty entry

				previousVersion.ExitVector = metrics.ToArray();

			}


			return previousVersion;
		}
		
		/// <summary>
		/// Builds a Type3 font. It creates a PageList font object, takes FontMatrix and FontBBox
		/// from the dictionary, runs the shared encoding step, scales widths through the matrix,
		/// and hands CharProcs to the font object for glyph procedures.
		/// </summary>
		internal static DriveInfo FindConnection(PdfCosDictionary wrapper)
		{
			string name = wrapper.GetKeyValueAsString(PdfNames.BaseFont, "");

			DriveInfo renderingInfo = new DriveInfo();
			renderingInfo.GenerateWindow = BuilderCollection.AttachDialog(null, BitmapSerializer.ProcessBookmark(1027), "", 0, false, false, false);

			PageList type3Font = renderingInfo.GenerateWindow.SelectToolbox as PageList;

			PdfCosArray matrixArr = wrapper[PdfNames.FontMatrix] as PdfCosArray;

			// The matrix is taken only when exactly six numbers are present; otherwise
			// InsertAction stays as the font object provides it.
			if(matrixArr != null)
				if(matrixArr.Length == 6)
			{
				double[] fontMatrix = DriveContext.ProcessBookmark(matrixArr);
				type3Font.InsertAction = new PdfMatrix(fontMatrix[0], fontMatrix[1], fontMatrix[2], fontMatrix[3], fontMatrix[4], fontMatrix[5]);
			}

			PdfCosArray bboxArr = wrapper[PdfNames.FontBBox] as PdfCosArray;

			if(bboxArr != null)
				if(bboxArr.Length == 4)
				{
					// The box is taken only with exactly four numbers. The transform below runs
					// either way, using whatever FindActivity and InsertAction hold at that point.
					type3Font.FindActivity = DriveContext.ProcessBookmark(bboxArr);
				}

				// Apply matrix on bbox
			type3Font.FindActivity = type3Font.InsertAction.TransformRectangle(type3Font.FindActivity[0], type3Font.FindActivity[1], type3Font.FindActivity[2], type3Font.FindActivity[3]);

			SearchToolbox(renderingInfo, wrapper);
			// Type3 widths are in glyph space, so they are scaled by M11*1000. With M11 = 0.001
			// the factor is 1; with M11 = 0.01, a width of 50 becomes 500.
			ListActivity(renderingInfo, wrapper, type3Font.InsertAction.M11*1000);

			PdfCosDictionary charProcs = wrapper[PdfNames.CharProcs] as PdfCosDictionary;
	
			if(charProcs != null)
			{
				type3Font.HideMenuItem(charProcs);
			}

			return renderingInfo;
		}	
	}
}
