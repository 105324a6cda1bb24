/*
 * Builds ServerConverter font objects from PDF font dictionaries so text can be drawn.
 * CleanFunction handles simple fonts, GenerateActivity handles composite fonts by passing their
 * first descendant to LoadCidFont, and ConnectToolbox handles fonts whose glyphs come from a
 * CharProcs dictionary. The simple and composite paths fill metrics and pick a font program in
 * LoadFontDescriptor. That method tries substitution mappings, the embedded font stream, standard
 * fonts and system fonts in a fixed order. BuildEncoding and LoadWidths then build the 256-entry
 * code-to-glyph map and the width table. Both read OrderConnection.ConnectToolbox, so a font
 * program must be loaded before either runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Drawing2D;
using System.IO;
using System.CodeDom.Compiler;


using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;

using MivaFen.Render.Win;

using SDG=System.Drawing;
using SDGD=System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Has no instance state; all work is done by the static methods, which build a fresh
	/// ServerConverter for each call.
	/// </summary>
	internal class ImageScope
	{
		/// <summary>
		/// Bit tested against ResolveSelection in BuildEncoding. ResolveSelection comes from the
		/// descriptor's Flags entry, or from the toolbox's UnregisterContext when LoadStandardFont
		/// runs.
		/// </summary>
		private const int SymbolicFlag = 4;
		/// <summary>
		/// BuildEncoding compares the chosen encoding record's Encoding with this value to decide
		/// whether the name-based fallback mapping applies.
		/// </summary>
		private const PdfFontEncoding UnicodeFontEncoding = (PdfFontEncoding)1;
		
		
		public ImageScope() : 
				base()
		{
		}
		
		
		internal static ServerConverter CleanFunction(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string v_baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string v_subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is missing, a name, or anything other than a dictionary. It is
			// only used when there is no font descriptor and a standard font is loaded.
			bool v_symbolicEncoding = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);
			ServerConverter retValue = new ServerConverter();
			
			PdfCosDictionary v_fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (v_fontDescriptor != null)
			{
				LoadFontDescriptor(retValue, v_fontDescriptor, v_baseFont, v_subtype, false, substitution);
			}
			else
			{
				// One fixed base font name is always loaded as symbolic, even when its Encoding is
				// a dictionary.
				if (v_baseFont == ProjectOptions.HideConnection(36658))
				{
					v_symbolicEncoding = true;
				}
				LoadStandardFont(retValue, v_baseFont, false, v_symbolicEncoding);
			}
			
			// Either branch can leave no toolbox. Returning null here keeps BuildEncoding and
			// LoadWidths from reading a missing toolbox.
			if (retValue.OrderConnection.ConnectToolbox == null)
			{
				return null;
			}
			
			// Order matters: BuildEncoding stores the glyph name list in ResolveDeployment, and
			// LoadWidths reads that list when the dictionary has no Widths array.
			BuildEncoding(retValue, fontDictionary);
			LoadWidths(retValue, fontDictionary);
			
			return retValue;
		}
		
		
		/// <summary>
		/// Only the first entry of DescendantFonts is used. The method returns null when that array
		/// is missing or empty, when its first entry is not a dictionary, or when the descendant's
		/// Subtype is neither of the two accepted names.
		/// </summary>
		internal static ServerConverter GenerateActivity(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			PdfCosArray v_descendedFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (v_descendedFonts == null || v_descendedFonts.Length == 0)
			{
				return null;
			}
			
			PdfCosDictionary v_descendedFont = v_descendedFonts[0] as PdfCosDictionary;
			if (v_descendedFont == null )
			{
				return null;
			}
			
			string v_subtype = v_descendedFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (v_subtype != ProjectOptions.HideConnection(41065) && v_subtype != ProjectOptions.HideConnection(41092))
			{
				return null;
			}
			
			PdfCosObject v_encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream v_toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			
			string v_baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string v_descendedBaseFont = v_descendedFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// The parent's BaseFont is written into the descendant dictionary itself. LoadCidFont
			// reads BaseFont from the descendant, so substitution keys and system font lookups
			// then use the parent's name.
			if (v_baseFont != v_descendedBaseFont)
			v_descendedFont[PdfNames.BaseFont] = new PdfCosName(v_baseFont);
			return LoadCidFont(v_descendedFont, v_encoding, v_toUnicode, substitution);
		}
		
		
		/// <summary>
		/// Copies the descriptor metrics, with missing entries defaulting to 0, and then picks one
		/// font program source. The order is: a fixed substitution key, then baseFont plus a fixed
		/// suffix, then the embedded stream, then baseFont itself, then a second fixed key, and
		/// finally a standard or system font. Simple fonts that still have no toolbox get one more
		/// standard font as a last resort.
		/// </summary>
		private static void LoadFontDescriptor(ServerConverter font, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;
			// The descriptor's FontName is used only when BaseFont is empty. The substitution keys
			// below still use baseFont, so an empty BaseFont can only match the fixed keys.
			if (fontName == "")
				fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			
			font.ResolveSelection = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, (double)0);
			font.DisconnectIcon = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, (double)0);
			font.ListMethod = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, (double)0);
			font.AttachForm = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, (double)0);
			font.SaveSolution = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, (double)0);
			font.InsertTemplate = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, (double)0);
			font.AttachSolution = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, (double)0);
			
			PdfCosStream v_fontFile1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream v_fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream v_fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
			// When several font files are present, FontFile wins over FontFile2, and FontFile2
			// wins over FontFile3.
			PdfCosStream v_fontStream = v_fontFile1 != null ? v_fontFile1 : (v_fontFile2 != null ? v_fontFile2 : v_fontFile3);
			
			font.ChangeAddin = v_fontStream != null;
			
			// Substitution results are cached in CloseView. The first font that matches a key
			// loads the mapped stream and stores itself. Later fonts with the same key copy only
			// its OrderConnection and keep their own metrics. ChangeAddin is reset to false even
			// if an embedded stream exists.
			if (substitution != null && substitution.Mappings.ContainsKey(ProjectOptions.HideConnection(41119)))
			{
				if (!substitution.CloseView.ContainsKey(ProjectOptions.HideConnection(41119)))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[ProjectOptions.HideConnection(41119)], false, isCidFont);
					substitution.CloseView[ProjectOptions.HideConnection(41119)] = font;
				}
				font.OrderConnection = substitution.CloseView[ProjectOptions.HideConnection(41119)].OrderConnection;
				font.ChangeAddin  = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + ProjectOptions.HideConnection(41172)))
			{
				if (!substitution.CloseView.ContainsKey(baseFont + ProjectOptions.HideConnection(41172)))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont + ProjectOptions.HideConnection(41172)], false, isCidFont);
					substitution.CloseView[baseFont + ProjectOptions.HideConnection(41172)] = font;
				}
				font.OrderConnection = substitution.CloseView[baseFont + ProjectOptions.HideConnection(41172)].OrderConnection;
				font.ChangeAddin  = false;
			}
			else if (v_fontStream != null)
			{
				LoadFontProgram(font, fontName, subtype, v_fontStream, isCidFont);
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.CloseView.ContainsKey(baseFont))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.CloseView[baseFont] = font;
				}
				font.OrderConnection = substitution.CloseView[baseFont].OrderConnection;
				font.ChangeAddin  = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(ProjectOptions.HideConnection(41209)))
			{
				if (!substitution.CloseView.ContainsKey(ProjectOptions.HideConnection(41209)))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[ProjectOptions.HideConnection(41209)], false, isCidFont);
					substitution.CloseView[ProjectOptions.HideConnection(41209)] = font;
				}
				font.OrderConnection = substitution.CloseView[ProjectOptions.HideConnection(41209)].OrderConnection;
				font.ChangeAddin  = false;
			}
			else
			{
				// A standard font is chosen only for non-CID fonts whose name
				// OutlineProvider.PublishBitmap accepts and whose subtype is not the excluded
				// name. Every other case goes to a system font lookup.
				if (!isCidFont && OutlineProvider.PublishBitmap(fontName) && subtype != ProjectOptions.HideConnection(28631))
				{
					LoadStandardFont(font, baseFont, true, false);
				}
				else 
				{
					LoadSystemFont(font, baseFont, subtype, true, isCidFont);
				}
			}
			
			// CID fonts get no fallback here. For them a missing toolbox is reported by
			// LoadCidFont returning null.
			if (font.OrderConnection == null || font.OrderConnection.ConnectToolbox == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(font, ProjectOptions.HideConnection(41226), false, false);
				}
			}
		}
		
		
		/// <summary>
		/// Loads a built-in font by name with no stream. When a toolbox results, its
		/// UnregisterContext replaces the flags from the descriptor, so the symbolic test in
		/// BuildEncoding then uses the toolbox's value.
		/// </summary>
		private static void LoadStandardFont(ServerConverter font, string fontName, bool substituted, bool symbolic)
		{
			font.ChangeAddin  = false;
			font.OrderConnection = ContextLoader.PrintToolbar(null, "", fontName, (int)0, true, false, symbolic);
			if (font.OrderConnection.ConnectToolbox != null)
			{
				font.ResolveSelection = font.OrderConnection.ConnectToolbox.UnregisterContext;
			}
		}
		
		
		/// <summary>
		/// Like LoadStandardFont but passes the subtype and CID flag through. ResolveSelection
		/// keeps the descriptor's flags.
		/// </summary>
		private static void LoadSystemFont(ServerConverter font, string fontName, string subtype, bool substituted, bool isCidFont)
		{
			font.ChangeAddin  = false;
			font.OrderConnection = ContextLoader.PrintToolbar(null, subtype, fontName, (int)0, true, isCidFont, false);
		}
		
		
		private static bool LoadFontProgram(ServerConverter font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// A Subtype entry on the font file stream takes precedence over the subtype passed in
			// by the caller.
			subtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);
			Stream v_stream = fontFile.DecodedStream;
			return LoadFontProgram(font, fontName, subtype, v_stream, true, isCidFont);
		}
		
		
		/// <summary>
		/// The stream position is saved and restored around loading. A substitution stream that is
		/// shared through Mappings therefore starts at the same point for each font that loads it.
		/// The result is true when an OrderConnection was produced.
		/// </summary>
		private static bool LoadFontProgram(ServerConverter font, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
		{
			long v_pos = fontStream.Position;
			font.ChangeAddin  = embedded;
			font.OrderConnection = ContextLoader.PrintToolbar(fontStream, subtype, fontName, (int)0, true, isCidFont, false);
			fontStream.Position = v_pos;
			
			return font.OrderConnection != null;
		}
		
		
		/// <summary>
		/// Works in three stages. First it picks an encoding record from the toolbox into
		/// OrderOutline. Next it builds a 256-entry glyph name list from the PDF Encoding entry.
		/// Then it maps each code 0 to 255 to a glyph, by name or by code, depending on the font
		/// subtype and the chosen record.
		/// </summary>
		private static void BuildEncoding(ServerConverter font, PdfCosDictionary fontDictionary)
		{
			int i;
			DiskFactory toolbox = font.OrderConnection.ConnectToolbox;
			
			OtfEncodingRecordTable byteEtr = null;
			bool symbolic = (font.ResolveSelection & SymbolicFlag) == SymbolicFlag;
			if (toolbox.AttachDockingPane != null)
			{
				if (toolbox.AttachDockingPane.Length > 0)
				{
					// By default the first record is used. The loop below may replace it; when
					// several records match, the last match wins.
					byteEtr = toolbox.AttachDockingPane[0];
			}	}
			
			
			SymbolStack toolboxEncoding = toolbox.BatchBuildToolbox;
			if (toolbox.AttachDockingPane != null)
				for (i = 0; i < toolbox.AttachDockingPane.Length; i++)
				{
					OtfEncodingRecordTable etr = toolbox.AttachDockingPane[i];
					// For the nextReason encoding, a record with platform 7, or with platform 3
					// and encoding 1, is taken.
					if (toolboxEncoding == SymbolStack.nextReason)
					{
						if (etr.PlatformID == 7)
						{
							byteEtr = etr;
						}
						else if (etr.PlatformID == 3)
						{
							if(etr.EncodingID == 1)
							{
								byteEtr = etr;
							}
						}
					}
					else if (toolboxEncoding == default(SymbolStack))
					{
						// For the default encoding, a platform 1 / encoding 0 record is taken. A
						// platform 3 / encoding 1 record is taken and then skips the symbolic
						// check through continue. A platform 3 / encoding 0 record is taken only
						// when the font is symbolic.
						if (etr.PlatformID == 1 && etr.EncodingID == 0)
						{
							byteEtr  = etr;
						}
						else 
						{
							if (etr.PlatformID == 3)
							{
								if(etr.EncodingID == 1)
								{
									byteEtr  = etr;
									continue;
								}
							}
							if (symbolic == true && etr.PlatformID == 3)
							{
								if(etr.EncodingID == 0)
								{
									byteEtr  = etr;
								}
							}
						}
					}
				}
			
			if (byteEtr != null)
			{
				// With no records at all, OrderOutline keeps whatever the toolbox already had.
				toolbox.OrderOutline = byteEtr;
			}

			int unicode = 0;
			ushort[] map = new ushort[256];
			string[] names = new string[256];
			PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encodingName != null )
			{
				names = CommandTable.ExtractOutline(encodingName.Value);	
			}
			else 
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						names = CommandTable.ExtractOutline(baseEncoding.Value);
					}
					else if (!font.ChangeAddin  && !symbolic)
					{
						names = CommandTable.ExtractOutline(ProjectOptions.HideConnection(36551));
					}
					
					// Differences entries come as a number followed by names. The number sets the
					// current code, and each following name fills the next code in turn. For
					// example, [32 /space /exclam] sets names[32] to "space" and names[33] to
					// "exclam". Codes outside the bounds of names are ignored.
					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						for(i = 0 ; i < differences.Length ; i++)
						{
							PdfCosNumber index_number = differences[i] as PdfCosNumber;
							if (index_number != null)
							{
								unicode = (int)index_number.Value;
							}
							PdfCosName glyph_name = differences[i] as PdfCosName;
							if (glyph_name != null && unicode >= 0 && unicode < names.Length)
							{
								if (glyph_name.Value.Length > 1)
								{
									names[unicode++] = glyph_name.Value.Substring(1); //remove the / before the name.
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font using the nextReason encoding keeps
					// the toolbox's own glyph names. Otherwise a non-embedded, non-symbolic font
					// gets a fixed named encoding, and other fonts get one chosen by matching the
					// toolbox's JoinImage against two fixed values. If nothing matches, names
					// stays all null.
					if(	font.ChangeAddin&& 
						font.OrderConnection.ConnectToolbox.BatchBuildToolbox == SymbolStack.nextReason)
					{
						names = ((DiskQueue)font.OrderConnection.ConnectToolbox ).ResolveDeployment;
					}
					else 
					{
						if (!font.ChangeAddin  && !symbolic)
						{
							names = CommandTable.ExtractOutline(ProjectOptions.HideConnection(36551));
						}
						else if (font.OrderConnection.ConnectToolbox.JoinImage == ProjectOptions.HideConnection(41249))
						{
							names = CommandTable.ExtractOutline(ProjectOptions.HideConnection(28696));
						}
						else if (font.OrderConnection.ConnectToolbox.JoinImage == ProjectOptions.HideConnection(41262))
						{
							names = CommandTable.ExtractOutline(ProjectOptions.HideConnection(36658));
						}
					}
				}
			}

			toolbox.ResolveDeployment = names;
			
			// Each code starts with the toolbox's code lookup. Codes that no branch below replaces
			// keep this value.
			for (i = 0; i < 256; i++)
			{
				map[i] = (ushort)toolbox.PublishNetwork(i);
			}
			
			// The dictionary's Subtype overrides the toolbox's own encoding kind for the mapping
			// step. Record selection above used the toolbox's value instead.
			string v_subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			if (v_subtype == ProjectOptions.HideConnection(28601) ||
				v_subtype == ProjectOptions.HideConnection(28614))
			{
				toolboxEncoding = SymbolStack.nextReason;
			
				if (toolbox is MenuItemContext)
				{
					toolboxEncoding = (toolbox as MenuItemContext).AllocateToolbar;
				}
			
				if (toolbox is DatabaseSet)
				{
					toolboxEncoding = SymbolStack.activeMessage;
				}
			}
			else if (v_subtype == ProjectOptions.HideConnection(28631))
			{
				if (toolbox is OutlineProvider || toolbox is ConditionLoader)
				{
					toolboxEncoding = SymbolStack.nextReason;
				}
				else if (toolbox is MenuItemContext)
				{
					toolboxEncoding = (toolbox as MenuItemContext).AllocateToolbar;
				}
				else
				{
					toolboxEncoding = SymbolStack.activeMessage;
				}
			}
			else if (v_subtype == ProjectOptions.HideConnection(41065))
			{
				toolboxEncoding = SymbolStack.nextReason;
			}
			else if (v_subtype == ProjectOptions.HideConnection(41092))
			{
				toolboxEncoding = SymbolStack.activeMessage;
			}
			
			// For nextReason, each named code maps through the glyph name lookup UncheckMenuItem.
			// Codes without a name keep their code lookup from above.
			if (toolboxEncoding == SymbolStack.nextReason)
			{
				for (i = 0; i < 256; i++)
				{
					if (names[i] != null)
					{
						map[i] = (ushort)toolbox.UncheckMenuItem(names[i]);
					}
				}
			}
			else if(toolboxEncoding == default(SymbolStack))
			{
				// For non-symbolic fonts with a platform 3 record, each name is turned into a code
				// point with the Adobe glyph list and then looked up. A name the list does not
				// know maps to glyph 0.
				if (!symbolic && toolbox.OrderOutline != null && toolbox.OrderOutline.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							int code = PdfAdobeGlyphList.LookupGlyphCode(names[i]);
							if (code == 0)
							{
								map[i] = 0;
							}
							else
							{
								map[i] = (ushort)toolbox.PublishNetwork(code);
							}
						}
					}
				}
				else if (!symbolic && toolbox.OrderOutline != null && toolbox.OrderOutline.PlatformID == 1)
				{
					// For non-symbolic fonts with a platform 1 record, a name's index in
					// CommandTable.activeLock is used as the code. An index of 0, or -1 when the
					// name is not found, falls back to the name lookup.
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							unicode = Array.IndexOf<string>(CommandTable.activeLock, names[i]);
							if ( unicode <= 0 )
							{
								map[i] = (ushort)toolbox.UncheckMenuItem(names[i]);
							}
							else
							{
								map[i] = (ushort)toolbox.PublishNetwork(unicode);
							}
						}
					}
				}
				else if (toolbox.OrderOutline == null || toolbox.OrderOutline.Encoding != UnicodeFontEncoding)
				{
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							map[i] = (ushort)toolbox.UncheckMenuItem(names[i]);
							if(map[i] == 0) map[i] = (ushort)toolbox.PublishNetwork(i);
						}
					}
				}
			}

            // Codes that have a glyph but no name get a name. The toolbox's name list is tried
            // first, then the fixed CommandTable.colorAvailable table for that code.
            for (i = 0; i < 256; i++)
            {
                if (map[i] != 0 && names[i] == null)
                {
                    if (toolbox.ResolveDeployment != null)
                        if (toolbox.ResolveDeployment[i] != null)
                        {
                            names[i] = toolbox.ResolveDeployment[i];
                            continue;
                        }
                    names[i] = CommandTable.colorAvailable[i];
                }
            }

			toolbox.ResolveDeployment = names;
			font.IncreaseReference = map;
			// The encoding object is built fresh for every simple font. When the Encoding entry is
			// a name, that name is recorded on it.
			font.DeleteDeployment = BuilderService.ResolveSelection(true, 1);
			if (encodingName != null)
				font.DeleteDeployment.FindFunction = encodingName.Value;
		}
		
		
		private static void LoadWidths(ServerConverter font, PdfCosDictionary fontDictionary)
		{
			LoadWidths(font, fontDictionary, 1);
		}
		
		
		/// <summary>
		/// Fills ReplaceServer with triples of (first code, last code, width). For example,
		/// FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250,33,33,333,34,34,408].
		/// Widths are multiplied by scale. The MissingWidth value is placed in QuoteAssembly[2] as
		/// the default width.
		/// </summary>
		private static void LoadWidths(ServerConverter font, PdfCosDictionary fontDictionary, double scale)
		{
			font.QuoteAssembly[2] = (ushort)font.AttachSolution;
			
			PdfCosArray v_widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
			
			int v_firstChar ;
			int v_lastChar ;
			int v_width;

			if (v_widths != null)
			{
				v_firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, (double)0);
				v_lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, (double)0);
				// A negative FirstChar, a LastChar above 255, or a reversed range collapses to the
				// single code 0. Only one triple is then built, from the first width.
				if (v_firstChar < 0 || v_lastChar > 255 || v_firstChar > v_lastChar)
				{
					v_firstChar = v_lastChar = 0;
				}
				
				v_width = 0;
				// The table is sized to the declared range. If Widths is shorter, the extra
				// triples stay all zero.
				font.ReplaceServer = new int[3 * (v_lastChar - v_firstChar + 1)];
				
				int len = v_lastChar - v_firstChar + 1;
				if (len > v_widths.Length)
				{
					len = v_widths.Length;
				}
				for (int i = 0; i < len; i++)
				{
					v_width = (int)(v_widths.GetElementAsNumber(i) * scale);
					font.ReplaceServer[3 * i] = i + v_firstChar;
					font.ReplaceServer[3 * i + 1] = i + v_firstChar;
					font.ReplaceServer[3 * i + 2] = v_width;
				}
			}
			else
			{
				// Without a Widths array, QuoteAssembly is replaced by a default width of 1000 for
				// codes 0 to 0xFFFF, which discards the MissingWidth set above. Widths then come
				// from OutlineProvider.ExitView, using the font name and the glyph names from
				// BuildEncoding. An empty BaseFont uses a fixed name.
				font.QuoteAssembly = new int[] { 0, 0xFFFF, (int)1000 };
				string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (fontName == "")
				{
					fontName = ProjectOptions.HideConnection(28567);
				}
				font.ReplaceServer = OutlineProvider.ExitView(fontName, font.OrderConnection.ConnectToolbox.ResolveDeployment);
			}
		}
		
		
		/// <summary>
		/// Builds a composite font from a descendant dictionary. The Encoding becomes
		/// DeleteDeployment, the descriptor supplies the font program, and CIDToGIDMap fills
		/// IncreaseReference. The W and W2 arrays are flattened into sorted tables in ReplaceServer
		/// and PublishMenu. It returns null when the descriptor or the toolbox is missing.
		/// </summary>
		private static ServerConverter LoadCidFont(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			ServerConverter retValue = new ServerConverter();
			
			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
			{
				return null;
			}
			
			string fontRegistry = "";
			PdfCosDictionary CIDSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (CIDSystemInfo != null)
			{
				string v_registry = CIDSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string v_ordering = CIDSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "") ;
				// The key joins Registry and Ordering with a fixed separator, and is used below to
				// choose OpenPackage. It stays empty when CIDSystemInfo is missing.
				fontRegistry = v_registry + ProjectOptions.HideConnection(36548) + v_ordering;
			}
			
			PdfCosName encodingName = encoding as PdfCosName;
			if (encodingName != null)
			{
				// Two fixed encoding names map to ResolveSelection with true or false. Any other
				// name is loaded by name through InsertTemplate.
				if (encodingName.Value == ProjectOptions.HideConnection(41287))
				{
					retValue.DeleteDeployment = BuilderService.ResolveSelection(true, 2);
				}
				else if(encodingName.Value == ProjectOptions.HideConnection(41310))
				{
					retValue.DeleteDeployment = BuilderService.ResolveSelection(false, 2);
				}
				else
				{
					retValue.DeleteDeployment = BuilderService.InsertTemplate(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName stream_encoding = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as  PdfCosName;;
				if (stream_encoding != null)
				{
					if (stream_encoding.Value == ProjectOptions.HideConnection(41333))
					{
						retValue.DeleteDeployment = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41352));
					}
					else if (stream_encoding.Value == ProjectOptions.HideConnection(41373))
					{
						retValue.DeleteDeployment = BuilderService.ResolveSelection(true, 2);
					}
				}
				
				// A CMap stream whose CMapName is missing or not one of the two recognised names
				// is built from the stream's own content.
				if (retValue.DeleteDeployment == null)
				{
					retValue.DeleteDeployment  = BuilderService.DisconnectIcon(encoding as PdfCosStream);
				}
			}
			
			string v_subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			
			// isCidFont is true, so LoadFontDescriptor applies no standard font fallback.
			LoadFontDescriptor(retValue, fontDescriptor, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), v_subtype, true, substitution);
			
			DiskFactory toolbox = retValue.OrderConnection.ConnectToolbox;
			
			if (toolbox == null)
			{
				return null;
			}
			
			
			SymbolStack toolboxEncoding = toolbox.BatchBuildToolbox;
			PdfCosStream cidToGIDMap = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
			// Each glyph id is read as two bytes, high byte first; for example, bytes 0x01 0x2C
			// give 300. The length is halved with integer division, so an odd final byte is never
			// read.
			if (cidToGIDMap != null)
			{
				PdfStream stream_cidgid = cidToGIDMap.DecodedStream;
				retValue.IncreaseReference = new ushort[stream_cidgid.Length / 2];
				for (int i = 0; i < retValue.IncreaseReference.Length; i++)
				{
					retValue.IncreaseReference[i] = (ushort)((stream_cidgid.ReadByte() << 8) + stream_cidgid.ReadByte());
				}
			}
			else if (!retValue.ChangeAddin )
			{
				toolbox.ShowPath();
				if (fontRegistry == ProjectOptions.HideConnection(41394))
				{
					retValue.OpenPackage = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41509));
				}
				else if (fontRegistry == ProjectOptions.HideConnection(41415))
				{
					retValue.OpenPackage = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41542));
				}
				else if (fontRegistry == ProjectOptions.HideConnection(41434))
				{
					retValue.OpenPackage = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41573));
				}
				else if (fontRegistry == ProjectOptions.HideConnection(41459))
				{
					retValue.OpenPackage = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41610));
				}
				else if (fontRegistry == ProjectOptions.HideConnection(41484))
				{
					retValue.OpenPackage = BuilderService.InsertTemplate(ProjectOptions.HideConnection(41647));
				}
			}

			retValue.BatchBuildAction = retValue.DeleteDeployment.ConnectToolbox;
			// For the default and activeLock encodings, CIDToGIDMap is read again with
			// PdfNumberReader.ReadUShort and a 64-byte scratch buffer. The result replaces
			// IncreaseReference.
			if (toolboxEncoding == default(SymbolStack) ||
				toolboxEncoding == SymbolStack.activeLock)
			{
				PdfCosStream cidtoGIDMap = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidtoGIDMap != null)
				{
					byte[] buffer = new byte[64];
					PdfStream stream_cidgid = cidtoGIDMap.DecodedStream;
					retValue.IncreaseReference = new ushort[stream_cidgid.Length / 2];
					for (int i = 0; i < retValue.IncreaseReference.Length; i++)
					{
						retValue.IncreaseReference[i] = MivaFen.Services.PdfNumberReader.ReadUShort(stream_cidgid, buffer);
					}
				}
			}

			// DW defaults to 1000 when absent. The triple [0, 0xFFFF, DW] gives that width to
			// every CID that W does not cover.
			ushort defaultWidth = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, (double)1000);
			retValue.QuoteAssembly = new int[] { 0, 0xFFFF, (int)defaultWidth };
			
			// W entries come in two forms: "c [w1 w2 ...]" gives one triple per width at CIDs c,
			// c+1, and so on, and "first last w" gives one range triple. Each entry is inserted
			// before any existing triples with a larger first CID. For example, [10 [500 600] 5 7
			// 300] becomes [5,7,300,10,10,500,11,11,600] and then gets a leading [0,0,0].
			PdfCosArray widths = fontDictionary[PdfNames.W] as PdfCosArray;
			if (widths != null)
			{
				int firstCid;
				int lastCid;
				int width;
				PdfCosArray widthArray = null;
				List<int> listModel = new List<int>();
				int listAdd = 0;
				//Format Sort
				int widthsLength = widths.Length;
				for (int i = 0; i + 1 < widthsLength; )
				{
					// The first CID is cut to 16 bits. In the array form each later CID also wraps
					// at 0xFFFF.
					firstCid = (ushort)widths.GetElementAsNumber(i);
					widthArray = widths[i + 1] as PdfCosArray;
					listAdd = listModel.Count;
					// Walks back from the last triple. The scan stops at the first triple whose
					// first CID is not greater than the new one, so the new triple goes right
					// after it.
					for (int j = listModel.Count - 3; j >= 0; j -= 3)
					{
						if (firstCid >= listModel[j])
						{
							//In the process of arranging,the subscript is always smaller and smaller.
							break;
						}
						listAdd = j;
					}
					if (widthArray != null)
					{
						int widthArrayLength = widthArray.Length;
						for (int k = 0; k < widthArrayLength; k++)
						{
							width = (int)widthArray.GetElementAsNumber(k);
							listModel.Insert(listAdd++, (int)(ushort)(firstCid + k));
							listModel.Insert(listAdd++, (int)(ushort)(firstCid + k));
							listModel.Insert(listAdd++, width);
						}
						i += 2;
					}
					else
					{
						// The range form needs three values. An incomplete final entry ends
						// parsing without being added.
						if (i + 2 >= widthsLength)
						{
							break;
						}
						lastCid = (int)widths.GetElementAsNumber(i + 1);
						width = (int)widths.GetElementAsNumber(i + 2);
						listModel.Insert(listAdd++, firstCid);
						listModel.Insert(listAdd++, lastCid);
						listModel.Insert(listAdd++, width);
						i += 3;
					}
				}
				if (listModel.Count > 0)
				{
					// When the lowest first CID is not 0, a triple of zeros is put in front, so
					// the table always starts with a 0 entry.
					if (listModel[0] != 0)
						listModel.InsertRange(0, new int[3]);
				}

				retValue.ReplaceServer = listModel.ToArray();
			}


			// W2 entries follow the same two forms with five values per entry: first, last, the
			// vertical value and two position values. In the array form, values are taken in
			// groups of three, and a trailing group of fewer than three is ignored.
			PdfCosArray widths2 = fontDictionary[PdfNames.W2] as PdfCosArray;
			if (widths2 != null)
			{
				int arrayIndex;
				int firstCid;
				int posVector0;
				int posVector1;
				int height;
				int lastCid;
				PdfCosArray widthArray = null;
				List<int> listModel = new List<int>();
				int listAdd = 0;
				//Format Sort
				int widthsLength = widths2.Length;
				for (int i = 0; i + 1 < widthsLength; )
				{
					firstCid = (ushort)widths2.GetElementAsNumber(i);
					widthArray = widths2[i + 1] as PdfCosArray;
					listAdd = listModel.Count;
					// Same backward scan as for W, but with a stride of 5 to match the five-value
					// entries.
					for (int j = listModel.Count - 5; j >= 0; j -= 5)
					{
						if (firstCid >= listModel[j])
						{
							//In the process of arranging,the subscript is always smaller and smaller.
							break;
						}
						listAdd = j;
					}
					if (widthArray != null)
					{
						int widthArrayMax = widthArray.Length / 3;
						for (arrayIndex = 0; arrayIndex < widthArrayMax; arrayIndex++)
						{
							height = (int)widthArray.GetElementAsNumber(3 * arrayIndex);
							posVector0 = (int)widthArray.GetElementAsNumber(3 * arrayIndex + 1);
							posVector1 = (int)widthArray.GetElementAsNumber(3 * arrayIndex + 2);
							listModel.Insert(listAdd++, (int)(ushort)(firstCid + arrayIndex));
							listModel.Insert(listAdd++, (int)(ushort)(firstCid + arrayIndex));
							listModel.Insert(listAdd++, height);
							listModel.Insert(listAdd++, posVector0);
							listModel.Insert(listAdd++, posVector1);
						}
						i += 2;
					}
					else
					{
						// The range form needs five values. An incomplete final entry ends
						// parsing.
						if (i + 4 >= widthsLength)
						{
							break;
						}
						lastCid = (int)widths2.GetElementAsNumber(i + 1);
						height = (int)widths2.GetElementAsNumber(i + 2);
						posVector0 = (int)widths2.GetElementAsNumber(i + 3);
						posVector1 = (int)widths2.GetElementAsNumber(i + 4);
						listModel.Insert(listAdd++, firstCid);
						listModel.Insert(listAdd++, lastCid);
						listModel.Insert(listAdd++, height);
						listModel.Insert(listAdd++, posVector0);
						listModel.Insert(listAdd++, posVector1);
						i += 5;
					}
				}
				if (listModel.Count > 0)
				{
					// A leading entry of five zeros is added when the lowest first CID is not 0,
					// matching the W table.
					if (listModel[0] != 0)
						listModel.InsertRange(0, new int[5]);
				}

				retValue.PublishMenu = listModel.ToArray();
			}
			return retValue;
		}
		
		
		/// <summary>
		/// Builds a font whose glyphs are content streams. A toolbox is created with a fixed
		/// subtype and no font program. FontMatrix and FontBBox are applied to it, encoding and
		/// widths are built as for simple fonts, and then the CharProcs dictionary is handed over.
		/// </summary>
		internal static ServerConverter ConnectToolbox(PdfCosDictionary fontDictionary)
		{
			ServerConverter retValue = new ServerConverter();
			retValue.OrderConnection = ContextLoader.PrintToolbar(null, ProjectOptions.HideConnection(28650), "", (int)0, false, false, false);
			VectorTable toolbox = retValue.OrderConnection.ConnectToolbox as VectorTable;
			
			PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrix != null && fontMatrix.Length == 6)
			{
				int i;
				// The index i steps from 0 to 5, so the six matrix entries are passed in array
				// order.
				double[] trans = TemplateToken.GenerateActivity(fontMatrix);
				toolbox.AllocateDisk = new PdfMatrix(
					trans[i =0], trans[++i], trans[++i],
					trans[++i], trans[++i], trans[++i]);
			}
			
			PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox != null && fontBBox.Length == 6)
			{
				toolbox.PublishWindow = TemplateToken.GenerateActivity(fontBBox);
			}
			
			// The bounding box is mapped through the font matrix, so the stored box is in the
			// units the matrix produces.
			toolbox.PublishWindow =
				toolbox.AllocateDisk.TransformRectangle(toolbox.PublishWindow[0], toolbox.PublishWindow[1], toolbox.PublishWindow[2], toolbox.PublishWindow[3]);

			BuildEncoding(retValue, fontDictionary);
			// Widths are scaled by M11 times 1000. For example, M11 of 0.001 gives scale 1, while
			// M11 of 0.01 gives scale 10, so a width of 50 becomes 500.
			LoadWidths(retValue, fontDictionary, toolbox.AllocateDisk.M11 * 1000);

			PdfCosDictionary glyphShapesDictionary = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (glyphShapesDictionary != null)
			{
				// Glyph procedures are registered after the encoding, so the name list built by
				// BuildEncoding is already in place on the toolbox.
				toolbox.FormatRegistry(glyphShapesDictionary);
			}

			return retValue;
		}

	}
}
