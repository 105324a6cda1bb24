/*
 * Turns PDF font dictionaries into ContextConverter objects that hold a font program, a
 * code-to-glyph table and width tables. GenerateContext handles simple fonts, QuoteXmlFile handles
 * composite fonts through their first descendant CIDFont, and ResolveProcess handles Type3 fonts.
 * RemoveMethod reads FontDescriptor metrics and picks the glyph program, from a substitution
 * mapping, an embedded FontFile stream or a named lookup, and stores it in EditAspect. Simple and
 * Type3 fonts then go through OrderDevice and ClearImage, while CID fonts build CMap, CIDToGIDMap
 * and W/W2 data in TestActivator. The only state shared between calls is the RemoveMethod cache
 * inside the PdfFontSubstitution passed in.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.IO;
using MivaFen.Resources;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Static helpers with no fields; every result lives on the ContextConverter being built or in
	/// the caller's PdfFontSubstitution cache.
	/// </summary>
	internal class RegistrySet
	{
		/// <summary>
		/// Creates FontContext for SIMPLE font types.
		/// </summary>
		/// <param name="idLength"></param>
		/// <param name="windowID"></param>
		/// <returns></returns>
		internal static ContextConverter GenerateContext(PdfCosDictionary idLength, PdfFontSubstitution windowID)
		{
			string schemaMethod = idLength.GetKeyValueAsString(PdfNames.BaseFont, "");
			string cmpTxtItem = idLength.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is absent or is a name rather than a dictionary; it only reaches
			// the lookup in the branch without a FontDescriptor.
			bool clientLength = idLength[PdfNames.Encoding] as PdfCosDictionary == null; 

			ContextConverter activatorSet = new ContextConverter();
			PdfCosDictionary windowPrefs = idLength[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (windowPrefs != null)
			{
				// Passing false for the CID flag lets RemoveMethod try a system font and fall back
				// to the Type1 name.
				RemoveMethod(activatorSet, windowPrefs, schemaMethod, cmpTxtItem, false, windowID);
			}
			else // no descriptor dict
			{
				// For a Dingbats BaseFont the flag is forced on whatever the Encoding entry holds.
				if (schemaMethod == "Dingbats")
					clientLength = true;
				ReduceResource(activatorSet, schemaMethod, false, clientLength);
			}
			// Returns null when no font program could be obtained, so callers must check the
			// result.
			if (activatorSet.EditAspect.TestActivator == null)
				return null;

			// OrderDevice has to run first, because ClearImage's fallback without Widths reads the
			// TestActivator.Join names that OrderDevice stores.
			OrderDevice(activatorSet, idLength);
			ClearImage(activatorSet, idLength);

			return activatorSet;
		}

		/// <summary>
		/// Creates FontContext for Composite font types.
		/// </summary>
		/// <param name="idLength"></param>
		/// <param name="windowID"></param>
		/// <returns></returns>
		internal static ContextConverter QuoteXmlFile(PdfCosDictionary idLength, PdfFontSubstitution windowID)
		{
			PdfCosArray arrFontDictList = idLength[PdfNames.DescendantFonts] as PdfCosArray;
			if (arrFontDictList == null || arrFontDictList.Length == 0)
				return null;

			// Only the first descendant font is used; any further array entries are ignored.
			PdfCosDictionary cidFontDict = arrFontDictList[0] as PdfCosDictionary;
			if (cidFontDict == null)
				return null;

			string cmpTxtItem = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			// Any other CIDFont subtype yields null rather than a partial context.
			if (cmpTxtItem != PdfCidFontTypes.CIDFontType0 && cmpTxtItem != PdfCidFontTypes.CIDFontType2)
				return null;

			// Encoding stays an untyped object because it may be a CMap name or an embedded CMap
			// stream, and TestActivator handles both.
			PdfCosObject cosEncoding = idLength[PdfNames.Encoding];
			PdfCosStream cosToUnicode = idLength[PdfNames.ToUnicode] as PdfCosStream;
			string fontBaseFont = idLength.GetKeyValueAsString(PdfNames.BaseFont, "");
			// copy BaseFont from composite font dict to CIDFont dict. This was done by Acrobat.

			string cidFontBaseFont = cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the parsed CIDFont dictionary itself, so every later reader of that
			// dictionary sees the composite font's BaseFont.
			if (fontBaseFont != cidFontBaseFont)
				cidFontDict[PdfNames.BaseFont] = new PdfCosName(fontBaseFont);

			return TestActivator(cidFontDict, cosEncoding, cosToUnicode, windowID);
		}

		/// <summary>
		/// Lookup order: the Type1_Attempt mapping, then BaseFont_Attempt, then the embedded font
		/// file, then the BaseFont mapping, then the Type1 mapping, then a system or named lookup.
		/// Both _Attempt mappings therefore win even over an embedded font file. idInstance is true
		/// on the CID path.
		/// </summary>
		private static void RemoveMethod(ContextConverter idLength, PdfCosDictionary windowID, string messageLength, string firstUserData, bool idInstance, PdfFontSubstitution variableInitialized)
		{
			// FontName stands in for an empty BaseFont only when the program is built or the
			// system font is checked. Mapping keys still use BaseFont exactly as given, even when
			// empty.
			string spellperianLength = messageLength;
			if (spellperianLength == "")
				spellperianLength = windowID.GetKeyValueAsString(PdfNames.FontName, "");

			idLength.DisableActivator = (int)windowID.GetKeyValueAsNumber(PdfNames.Flags, 0);
			idLength.AddFunction = windowID.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);

			idLength.SaveToolbox = windowID.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			idLength.LoadTextFile = windowID.GetKeyValueAsNumber(PdfNames.Descent, 0);
			idLength.ProcessOutline = windowID.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			idLength.CleanXmlFile = windowID.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			// MissingWidth is kept so that ClearImage can use it as the default width of a simple
			// font.
			idLength.DeleteRegistry = windowID.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			// obtain some flag values from FontDescriptor dict
			var FontFile = windowID[PdfNames.FontFile] as PdfCosStream;
			var FontFile2 = windowID[PdfNames.FontFile2] as PdfCosStream;
			var FontFile3 = windowID[PdfNames.FontFile3] as PdfCosStream;

			// FontFile wins over FontFile2, which wins over FontFile3; at most one stream is used.
			PdfCosStream stream = FontFile != null ? FontFile : FontFile2 != null ? FontFile2 : FontFile3;
			idLength.LoadStub = stream != null; // FontFile present
			// This key is checked before any name-specific entry, so when present it replaces
			// every font that reaches this method.
			if (variableInitialized != null && variableInitialized.Mappings.ContainsKey(PdfSimpleFontTypes.Type1 + "_Attempt")) // substitute fonrmted attempt font
			{
				// The first font that uses a mapping builds the program from the mapping's stream
				// and caches its own context under the key. Later fonts reuse that context's
				// EditAspect and never parse the stream again.
				if (!variableInitialized.RemoveMethod.ContainsKey(PdfSimpleFontTypes.Type1 + "_Attempt"))
				{
					DeployIcon(idLength, spellperianLength, firstUserData, variableInitialized.Mappings[PdfSimpleFontTypes.Type1 + "_Attempt"], false, idInstance);
					variableInitialized.RemoveMethod[PdfSimpleFontTypes.Type1 + "_Attempt"] = idLength;
				}
				// Only EditAspect is shared; metrics and flags read above still come from this
				// font's own descriptor.
				idLength.EditAspect = variableInitialized.RemoveMethod[PdfSimpleFontTypes.Type1 + "_Attempt"].EditAspect;
				// LoadStub false marks the font as substituted, which changes the encoding
				// defaults in OrderDevice and turns on the registry CMap choice in TestActivator.
				idLength.LoadStub = false;
			}
			else if (variableInitialized != null && variableInitialized.Mappings.ContainsKey(messageLength + "_Attempt")) // substitute fonrmted attempt font
			{
				if (!variableInitialized.RemoveMethod.ContainsKey(messageLength + "_Attempt"))
				{
					bool crtAspect = DeployIcon(idLength, spellperianLength, firstUserData, variableInitialized.Mappings[messageLength + "_Attempt"], false, idInstance);
					variableInitialized.RemoveMethod[messageLength + "_Attempt"] = idLength;
				}
				idLength.EditAspect = variableInitialized.RemoveMethod[messageLength + "_Attempt"].EditAspect;
				idLength.LoadStub = false;
			}
			else if (stream != null)
			{
				// The PdfCosStream overload decodes the stream, lets its own Subtype override the
				// font's, and sets LoadStub true.
				bool descAspect = DeployIcon(idLength, spellperianLength, firstUserData, stream, idInstance);
			}
			else if (variableInitialized != null && variableInitialized.Mappings.ContainsKey(messageLength)) // substitute fonrmted font
			{
				if (!variableInitialized.RemoveMethod.ContainsKey(messageLength))
				{
					bool sdkAspect = DeployIcon(idLength, spellperianLength, firstUserData, variableInitialized.Mappings[messageLength], false, idInstance);
					variableInitialized.RemoveMethod[messageLength] = idLength;
				}
				idLength.EditAspect = variableInitialized.RemoveMethod[messageLength].EditAspect;
				idLength.LoadStub = false;
			}
			else if (variableInitialized != null && variableInitialized.Mappings.ContainsKey(PdfSimpleFontTypes.Type1)) // substitute fonrmted font
			{
				if (!variableInitialized.RemoveMethod.ContainsKey(PdfSimpleFontTypes.Type1))
				{
					bool descMethod = DeployIcon(idLength, spellperianLength, firstUserData, variableInitialized.Mappings[PdfSimpleFontTypes.Type1], false, idInstance);
					variableInitialized.RemoveMethod[PdfSimpleFontTypes.Type1] = idLength;
				}
				idLength.EditAspect = variableInitialized.RemoveMethod[PdfSimpleFontTypes.Type1].EditAspect;
				idLength.LoadStub = false;
			}
			else
			{
				// try initial font file name, manual disable implementation
				bool systemFontUsed = false;
				// System fonts are tried only for simple fonts whose name passes CheckLine, and
				// never for MMType1.
				if (!idInstance && ContextEditor.CheckLine(spellperianLength))
				{
					if (firstUserData != "MMType1")
					{
						ReduceResource(idLength, messageLength, true, false);
						systemFontUsed = true;
					}
				}
				if (!systemFontUsed)
					DisableProcess(idLength, messageLength, firstUserData, true, idInstance);
			}

			// Last resort for simple fonts: a context found under the Type1 name. CID fonts get no
			// fallback here, so TestActivator returns null for them.
			if (idLength.EditAspect == null || idLength.EditAspect.TestActivator == null)
			{
				// unable to create a substitution font context 
				if (!idInstance)
					ReduceResource(idLength, PdfSimpleFontTypes.Type1, false, false);
			}
		}

		/// <summary>
		/// Looks a font up by name only, with no stream and no subtype. It then overwrites
		/// DisableActivator with that font's own flags, so OrderDevice's symbolic test follows the
		/// replacement rather than the descriptor.
		/// </summary>
		private static void ReduceResource(ContextConverter idLength, string windowID, bool messageLength, bool firstUserData)
		{
			idLength.LoadStub = false;
			idLength.EditAspect = DeploymentContext.NavigateAssembly(null, "", windowID, 0, true, false, firstUserData);

			// copy flags from source font context.
			if (idLength.EditAspect.TestActivator != null)
				idLength.DisableActivator = idLength.EditAspect.TestActivator.DisableDockingPane;
		}
		private static void DisableProcess(ContextConverter idLength, string windowID, string messageLength, bool firstUserData, bool idInstance)
		{
			idLength.LoadStub = false;
			idLength.EditAspect = DeploymentContext.NavigateAssembly(null, messageLength, windowID, 0, true, idInstance, false);
		}
		private static bool DeployIcon(ContextConverter idLength, string windowID, string messageLength, PdfCosStream firstUserData, bool idInstance)
		{
			// A Subtype on the stream dictionary, such as on a FontFile3 stream, replaces the
			// font's Subtype; otherwise the font's Subtype passed in is kept.
			messageLength = ((PdfCosDictionary)firstUserData).GetKeyValueAsString(PdfNames.Subtype, messageLength);
			Stream stream = firstUserData.DecodedStream;
			return DeployIcon(idLength, windowID, messageLength, stream, true, idInstance);
		}
		private static bool DeployIcon(ContextConverter idLength, string windowID, string messageLength, Stream firstUserData, bool idInstance, bool variableInitialized)
		{
			// The position is saved and restored so that the same stream, for example a cached
			// mapping stream, can be read again by a later call.
			long streamPosition = firstUserData.Position;

			idLength.LoadStub = idInstance;
			idLength.EditAspect = DeploymentContext.NavigateAssembly(firstUserData, messageLength, windowID, 0, true, variableInitialized, false);
			firstUserData.Position = streamPosition;
			return idLength.EditAspect != null;
		}
		/// <summary>
		/// Builds the 256-entry char-code-to-glyph table in three stages: pick a cmap encoding
		/// record, collect a glyph name per code from Encoding, BaseEncoding, Differences or a
		/// default, then map codes to glyphs in the way chosen by Subtype and the font's type.
		/// </summary>
		private static void OrderDevice(ContextConverter idLength, PdfCosDictionary windowID)
		{
			DockingPaneAttribute timeout = idLength.EditAspect.TestActivator;
			int i = 0;
			// pick up preferred encoding for the embedded font
			bool warningBox = (idLength.DisableActivator & 0x0004) == 0x0004; // encoding symbolic bit is set

			// select best available encoding
			OtfEncodingRecordTable encodingRecord = null;
			// The first record is the default when no preference below matches.
			if (timeout.JoinDisk != null && timeout.JoinDisk.Length > 0)
				encodingRecord = timeout.JoinDisk[0];

			ClientQueue implMethod = timeout.InsertNode;
			if (timeout.JoinDisk != null)
			{
				// The loop never breaks, so the last matching record wins. Under WinAnsi with
				// records (3,0), (1,0), (3,1) the result is (3,1); reordered as (3,1), (1,0) it is
				// (1,0).
				for (i = 0; i < timeout.JoinDisk.Length; i++)
				{
					OtfEncodingRecordTable record = timeout.JoinDisk[i];
					if (implMethod == ClientQueue.UniversalEncoding)
					{
						if (record.PlatformID == 7) // custom encoding
							encodingRecord = record;
						else if (record.PlatformID == 3) // platformID 3 is preferred.
						{
							if (record.EncodingID == 1) // Unicode BMP (UCS-2)
								encodingRecord = record;
						}
					}
					else if (implMethod == ClientQueue.WinAnsiEncoding)
					{
						if (record.PlatformID == 1 && record.EncodingID == 0) // platformID 1 use macRoman encoding.
							encodingRecord = record;
						else if (record.PlatformID == 3 && record.EncodingID == 1)
							encodingRecord = record;
						else if (warningBox)
						{	// select platform id 3 encoding 0. (Windows Symbol)
							if (record.PlatformID == 3)
							{
								if (record.EncodingID == 0)
									encodingRecord = record;
							}
						}
					}
				}
			}

			// When the font has no records, ListDevice keeps whatever value it already held.
			if (encodingRecord != null)
				timeout.ListDevice = encodingRecord;

			// create mapping array from char code to gid, based on the encoding
			int num = 0;
			ushort[] symbolPage = new ushort[256];
			string[] jointext = new string[256];
			// A name Encoding supplies the whole 256-name table; the Differences array is
			// consulted only inside an Encoding dictionary.
			PdfCosName nameEncoding = windowID[PdfNames.Encoding] as PdfCosName;
			if (nameEncoding != null)
			{
				jointext = ConditionInvoker.ClearImage(nameEncoding.Value);
			}
			else 
			{
				PdfCosDictionary encodingDictionary = windowID[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					PdfCosName name = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (name != null)
					{
						jointext = ConditionInvoker.ClearImage(name.Value);
					}
					else if (!idLength.LoadStub && !warningBox) // substitute font, follow Acrobat WinAnsiEncoding where encoding dict base encoding omitted.
					{
						jointext = ConditionInvoker.ClearImage(PdfBuiltInEncoding.WinAnsiEncoding);
					}

					PdfCosArray array = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (array != null)
					{
						// A number sets the current code and each following name fills it and
						// moves one code on. For example, [32 /space /exclam] sets code 32 to
						// space and code 33 to exclam. Codes outside the table are skipped.
						for (i = 0; i < array.Length; i++)
						{
							PdfCosNumber cosNum = array[i] as PdfCosNumber;
							if (cosNum != null)
								num = (int)cosNum.Value;

							PdfCosName cosName = array[i] as PdfCosName;
							if (cosName != null && num >= 0 && num < jointext.Length)
							{
								if (cosName.Value.Length > 1)
									jointext[num++] = cosName.Value.Substring(1); //Rmove '/'
							}
						}
					}
				}
				else // no encodings specified. Try symbolic and platform encoding.
				{
					// Without any Encoding, an embedded font with universal encoding keeps its own
					// cached names. A substituted non-symbolic font gets WinAnsi, and the
					// remaining cases depend on the font's subtype.
					if (idLength.LoadStub && idLength.EditAspect.TestActivator.InsertNode == ClientQueue.UniversalEncoding)
					{
						// use fonts builtin encoding.
						jointext = (idLength.EditAspect.TestActivator as StoreInvoker).Join; // cached encoding
					}
					else if (!idLength.LoadStub && !warningBox)
					{
						jointext = ConditionInvoker.ClearImage(PdfBuiltInEncoding.WinAnsiEncoding);
					}
					else if (idLength.EditAspect.TestActivator.DeleteMenuItem == PdfSimpleFontTypes.TrueType)
					{
						jointext = ConditionInvoker.ClearImage(PdfWellKnownEncoding.WinANSIEncoding);
					}
					else if (idLength.EditAspect.TestActivator.DeleteMenuItem == PdfSimpleFontTypes.Type1)
					{
						jointext = ConditionInvoker.ClearImage("Dingbats");
					}
				}
			}
			// The names are stored on the font before the lookups below, which may read them.
			idLength.EditAspect.TestActivator.Join = jointext;

			// Every code first gets its direct lookup through the selected record; later stages
			// overwrite only codes that carry a name.
			for (i = 0; i < 256; i++)
			{
				symbolPage[i] = (ushort)timeout.SplitOutline(i);
			}

			string cmpTxtItem = windowID.GetKeyValueAsString(PdfNames.Subtype, "");

			// The Subtype overrides the font's preferred encoding kind. In the Type1 and TrueType
			// cases a FormLoader check comes after ActivatorProvider, so FormLoader wins. Subtypes
			// not listed keep InsertNode.
			switch (cmpTxtItem)
			{
				case (PdfSimpleFontTypes.Type1):

					implMethod = ClientQueue.UniversalEncoding;
					if (timeout is ActivatorProvider)
						implMethod = (timeout as ActivatorProvider).ReplaceControl;
					if (timeout is FormLoader)
						implMethod = ClientQueue.SymbolEncoding;

					break;
				case (PdfSimpleFontTypes.TrueType):

					implMethod = ClientQueue.UniversalEncoding;
					if (timeout is ActivatorProvider)
						implMethod = (timeout as ActivatorProvider).ReplaceControl;
					if (timeout is FormLoader)
						implMethod = ClientQueue.SymbolEncoding;

					break;
				case ("MMType1"):
					// MMType1 font (adobe composite font) supports two types of font models, embedded font file is MM instance. 
					//
					// 1. font file = type1 font file. length value, length and lenth2 are present.
					// 2. font file = cff and keys are missing (Blue values, StdHW, StdVW, .. .). Another type of 2.
					// font needs to be substituted with regualr type1 font, since MM instance type is not supported by modern font rasterizer.

					if (timeout is ContextEditor || timeout is ToolbarToken)
						implMethod = ClientQueue.UniversalEncoding;
					else if (timeout is ActivatorProvider)
						implMethod = (timeout as ActivatorProvider).ReplaceControl;
					else
						implMethod = ClientQueue.SymbolEncoding;
					break;
				case (PdfCidFontTypes.CIDFontType0):
					implMethod = ClientQueue.UniversalEncoding;
					break;
				case (PdfCidFontTypes.CIDFontType2):
					implMethod = ClientQueue.SymbolEncoding;
					break;
			}
			// build mapping table
			if (implMethod == ClientQueue.UniversalEncoding)
			{
				// Universal mode maps each named code by glyph name; codes without a name keep the
				// direct lookup.
				for (i = 0; i < 256; i++)
				{
					if (jointext[i] != null)
					{
						// use name to GID mapping with Unicode encoding.
						symbolPage[i] = (ushort)timeout.SaveNode(jointext[i]);
					}
				}
			}
			else if (implMethod == ClientQueue.WinAnsiEncoding)
			{
				// With a (3,1) record and a non-symbolic font, the name becomes a Unicode value
				// through the Adobe glyph list, which is then looked up; "A" becomes 0x41. Unknown
				// names map to glyph 0.
				if (!warningBox && timeout.ListDevice != null && timeout.ListDevice.PlatformID == 3) // not symbolic while, 3, 1 encoding exists. use 3, 1 encoding.
				{
					// first, lookup Glyph by names
					for (i = 0; i < 256; i++)
					{
						if (jointext[i] != null)
						{
							int cidGid = PdfAdobeGlyphList.LookupGlyphCode(jointext[i]);
							if (cidGid == 0) // glyph not found.
							{
								symbolPage[i] = 0;
							}
							else
							{
								symbolPage[i] = (ushort)timeout.SplitOutline(cidGid);
							}
						}
					}
				}
				else if (!warningBox && timeout.ListDevice != null && timeout.ListDevice.PlatformID == 1) // macintosh encoding
				{
					for (i = 0; i < 256; i++)
					{
						if (jointext[i] != null)
						{
							// The name's index in the ConditionInvoker.messageLength table serves
							// as the Mac code. An index of 0 is treated like not found and falls
							// back to a lookup by name.
							num = Array.IndexOf(ConditionInvoker.messageLength, jointext[i]);
							if (num <= 0) // mac glyph name not found, use glyph list.
							{
								symbolPage[i] = (ushort)timeout.SaveNode(jointext[i]); // find glyph index using name map.
							}
							else
								symbolPage[i] = (ushort)timeout.SplitOutline(num);
						}
					}
				}
				// skip mapping for symbolic font external renderer is using fonts preferred encoding. 
				else if (timeout.ListDevice == null || timeout.ListDevice.Encoding != PdfFontEncoding.Symbol)
				{
					for (i = 0; i < 256; i++)
					{
						if (jointext[i] != null)
						{
							symbolPage[i] = (ushort)timeout.SaveNode(jointext[i]);
							if (symbolPage[i] == 0)
								symbolPage[i] = (ushort)timeout.SplitOutline(i);
						}
					}
				}
			}

			// build missing glyph names for the mapped char codes.
			for (i = 0; i < 256; i++)
			{
				// Every code that maps to a glyph but has no name gets one, first from the font's
				// existing Join and then from the ConditionInvoker.idInstance defaults.
				if (symbolPage[i] != 0 && jointext[i] == null)
				{
					if (timeout.Join != null && timeout.Join[i] != null)
						jointext[i] = timeout.Join[i];
					else
						jointext[i] = ConditionInvoker.idInstance[i];
				}
			}

			timeout.Join = jointext;

			idLength.SearchPlugin = symbolPage;
			idLength.DisableStub = AddinSettings.AddFunction(true, 1); // use windows platform encoding

			// A name Encoding is also recorded on the code map created above.
			if (nameEncoding != null)
				idLength.DisableStub.ClearImage = nameEncoding.Value;
		}
		private static void ClearImage(ContextConverter idLength, PdfCosDictionary windowID)
		{
			// Simple fonts use their widths unscaled; Type3 passes a scale taken from its
			// FontMatrix.
			ClearImage(idLength, windowID, 1);
		}
		private static void ClearImage(ContextConverter idLength, PdfCosDictionary windowID, double messageLength)
		{
			// Index 2 of the default range holds the fallback width, here MissingWidth. The branch
			// without Widths below replaces it with 1000.
			idLength.ConnectConnection[2] = (ushort)idLength.DeleteRegistry;

			PdfCosArray widthArray = windowID[PdfNames.Widths] as PdfCosArray;

			if (widthArray != null)
			{
				int baseCharWidthIndex = (int)windowID.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int endChar = (int)windowID.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// sanity check.
				if (baseCharWidthIndex < 0 || endChar > 255 || baseCharWidthIndex > endChar)
				{
					baseCharWidthIndex = endChar = 0;
				}

				int width = 0;
				// One (first, last, width) triple per code, in the same layout as the default
				// range. FirstChar 32, LastChar 34 and Widths [250 333 408] give 32,32,250,
				// 33,33,333, 34,34,408.
				idLength.SearchDialog = new int[3 * (endChar - baseCharWidthIndex + 1)];
				int wLength = endChar - baseCharWidthIndex + 1;
				// When Widths is shorter than the range, the triples beyond its end stay 0,0,0.
				if (wLength > widthArray.Length)
					wLength = widthArray.Length;// Sanity test. this shoud never happen.
				for (int i = 0; i < wLength; i++) // some font width aray does not have 256 width value. such as ZapfDingbats
				{
					// Widths are scaled before truncation to int. For Type3 with M11 0.01 the
					// factor is 10, so a width of 50 becomes 500.
					width = (int)(widthArray.GetElementAsNumber(i) * messageLength);
					idLength.SearchDialog[3 * i] = i + baseCharWidthIndex;
					idLength.SearchDialog[3 * i + 1] = i + baseCharWidthIndex;
					idLength.SearchDialog[3 * i + 2] = width;
				}
			}
			else // width information not found, Try loading base from the font program.
			{
				idLength.ConnectConnection = new int[] { 0, 0xffff, 1000 }; // default 1000 em-square
																 // there is not width value in font dict, so read from font file.
				string davitString = windowID.GetKeyValueAsString(PdfNames.BaseFont, "");
				// An empty BaseFont falls back to ZapfDingbats for the width lookup.
				if (davitString == "")
					davitString = "ZapfDingbats";

				idLength.SearchDialog = ContextEditor.UpdateSymbol(davitString, idLength.EditAspect.TestActivator.Join);
			}
		}
		/// <summary>
		/// Builds the context for a CIDFont. It turns CIDSystemInfo into a registry-ordering key
		/// and Encoding into a CMap, gets the font through RemoveMethod in CID mode, then reads
		/// CIDToGIDMap, W and W2. Returns null without a FontDescriptor or a font program.
		/// </summary>
		private static ContextConverter TestActivator(PdfCosDictionary idLength, PdfCosObject windowID, PdfCosStream messageLength, PdfFontSubstitution firstUserData)
		{
			ContextConverter activatorSet = new ContextConverter();
			PdfCosDictionary windowPrefs = idLength[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (windowPrefs == null)
				return null;

			string cmapName = "";
			PdfCosDictionary CIDInfoDict = idLength[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (CIDInfoDict != null)
			{
				string cidRegistry = CIDInfoDict.GetKeyValueAsString(PdfNames.Registry, "");
				string cidOrdering = CIDInfoDict.GetKeyValueAsString(PdfNames.Ordering, "");
				// Registry Adobe and Ordering Japan1 give Adobe-Japan1, which is matched by the
				// switch further down.
				cmapName = cidRegistry + "-" + cidOrdering;
			}
			PdfCosName nameEncoding = windowID as PdfCosName;
			if (nameEncoding != null)
			{
				// The two Identity CMaps are built directly; any other name goes to the named CMap
				// lookup.
				if (nameEncoding.Value == PdfIdentityCMap.IdentityH)
					activatorSet.DisableStub = AddinSettings.AddFunction(true, 2);
				else if (nameEncoding.Value == PdfIdentityCMap.IdentityV)
					activatorSet.DisableStub = AddinSettings.AddFunction(false, 2);
				else
					activatorSet.DisableStub = AddinSettings.DeleteRegistry(nameEncoding.Value);
			}
			else if (windowID is PdfCosStream)
			{
				PdfCosName cosCmapName = (windowID as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
				if (cosCmapName != null) // use encoding value
				{
					// A CMap stream whose name marks it as vertical gets a vertical
					// Identity CMap here. The stream itself is decoded only when no name is
					// matched.
					if (cosCmapName.Value == PdfCMapTypes.CMapVertical)
						activatorSet.DisableStub = AddinSettings.AddFunction(false, 2);
					else if (cosCmapName.Value == PdfCMapTypes.CMapHorizontal)
						activatorSet.DisableStub = AddinSettings.AddFunction(true, 2);
				}
				// The embedded CMap stream is parsed only when its CMapName matched neither
				// orientation.
				if (activatorSet.DisableStub == null) // use embedded cmap stream.
				{
					activatorSet.DisableStub = AddinSettings.SaveToolbox((windowID as PdfCosStream));
				}
			}

			string cmpTxtItem = idLength.GetKeyValueAsString(PdfNames.Subtype, "");
			// CID mode skips the system font check and the Type1 fallback, so a missing program
			// ends in null below.
			RemoveMethod(activatorSet, windowPrefs, idLength.GetKeyValueAsString(PdfNames.BaseFont, ""), cmpTxtItem, true, firstUserData);
			var activator = activatorSet.EditAspect.TestActivator;

			if (activator == null)
				return null;

			ClientQueue platformID = activator.InsertNode;
			PdfCosStream cosCid2GidMap = idLength[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cosCid2GidMap != null)
			{
				PdfStream pCid2GidMap = cosCid2GidMap.DecodedStream;
				// Each pair of bytes is a big-endian glyph id indexed by CID; bytes 00 05 at
				// offset 6 map CID 3 to glyph 5. A trailing odd byte is ignored.
				activatorSet.SearchPlugin = new ushort[pCid2GidMap.Length / 2];
				for (int iSetSearch = 0; iSetSearch < activatorSet.SearchPlugin.Length; iSetSearch++)
				{
					activatorSet.SearchPlugin[iSetSearch] = (ushort)((pCid2GidMap.ReadByte() << 8) + pCid2GidMap.ReadByte());
				}
			}
			else if (!activatorSet.LoadStub) // substituting font.
			{
				// For a substituted font without CIDToGIDMap, a registry CMap is chosen from the
				// character collection. Orderings not listed leave ReduceAspect unset.
				activator.ListQueue();

				switch (cmapName)
				{
					case "Adobe-Japan1":
						activatorSet.ReduceAspect = AddinSettings.DeleteRegistry(PdfCMapTypes.CMapRegistryJapan);
						break;
					case "Adobe-CNS1":
						activatorSet.ReduceAspect = AddinSettings.DeleteRegistry(PdfCMapTypes.CMapRegistryCNS);
						break;
					case "Adobe-GB1":
						activatorSet.ReduceAspect = AddinSettings.DeleteRegistry(PdfCMapTypes.CMapRegistryGB);
						break;
					case "Adobe-KR1":
						activatorSet.ReduceAspect = AddinSettings.DeleteRegistry(PdfCMapTypes.CMapRegistryKorea);
						break;
					case "Adobe-Identity":
						activatorSet.ReduceAspect = AddinSettings.DeleteRegistry(PdfCMapTypes.CMapRegistryIdentity);
						break;
				}
			}

			activatorSet.DisconnectProcess = activatorSet.DisableStub.ResolveProcess;
			// For these font encodings the CIDToGIDMap is read a second time through
			// PdfNumberReader, replacing the table built above.
			if ((platformID == ClientQueue.WinAnsiEncoding || platformID == ClientQueue.MacOSRomanEncoding))
			{
				// charcode(cid) to glyph index is read from the CIDToGIDMap stream when present.
				PdfCosStream cosStm = idLength[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cosStm != null)
				{
					byte[] dBytes = new byte[64];
					PdfStream pO = cosStm.DecodedStream;
					activatorSet.SearchPlugin = new ushort[pO.Length / 2];
					for (int iSet = 0; iSet < activatorSet.SearchPlugin.Length; iSet++)
					{
						activatorSet.SearchPlugin[iSet] = PdfNumberReader.ReadUShort(pO, dBytes);
					}
				}
			}

			// Glyph widths are determined by W and W2. 
			ushort uniSpaceWidth = (ushort)idLength.GetKeyValueAsNumber(PdfNames.DW, 1000);
			activatorSet.ConnectConnection = new int[] { 0, 0xffff, (int)uniSpaceWidth }; // default width range
			// W comes in two forms, c [w1 w2 ...] and cfirst clast w. Both are stored as (start,
			// end, width) triples kept in order of start CID by insertion.
			PdfCosArray cosCidWidths = idLength[PdfNames.W] as PdfCosArray;
			if (cosCidWidths != null)
			{
				int cid;
				int code;
				int width;
				int wLength;
				int j;

				PdfCosArray secondCV = null;
				List<int> arrayCids = new List<int>();
				int k = 0;
				wLength = cosCidWidths.Length;
				for (int i = 0; i < wLength; i++)
				{
					cid = (ushort)cosCidWidths.GetElementAsNumber(i); // ushort cast
					if (i + 1 >= wLength)
						break;
					secondCV = cosCidWidths[i + 1] as PdfCosArray;
					// The search walks back over trailing triples to find where this one goes.
					// With starts 10 and 50 already stored, a new CID 20 is inserted between them
					// at index 3.
					k = arrayCids.Count; // k is initialize to point the last entry. 3 arrays(cid-start, cid-end, width) constitutes cid width array 
					for (j = arrayCids.Count - 3; j >= 0; j -= 3)
					{
						if (cid >= arrayCids[j])
							break;
						k = j;
					}

					if (secondCV != null)
					{
						int secondWLength = secondCV.Length;
						for (j = 0; j < secondWLength; j++)
						{
							width = (int)secondCV.GetElementAsNumber(j);
							// The array form becomes one single-CID triple per width: 5 [100 200]
							// gives 5,5,100 and 6,6,200.
							arrayCids.Insert(k++, (ushort)(cid + j)); // set start range
							arrayCids.Insert(k++, (ushort)(cid + j)); // set end range
							arrayCids.Insert(k++, width);
						}
						i++; // two spot is moved.
					}
					else
					{
						// Entries cut short at the end of the array stop parsing instead of
						// reading past it.
						if (i + 2 >= wLength)
							break;
						code = (int)cosCidWidths.GetElementAsNumber(i + 1);
						width = (int)cosCidWidths.GetElementAsNumber(i + 2);
						arrayCids.Insert(k++, cid);
						arrayCids.Insert(k++, code);
						arrayCids.Insert(k++, width);
						i += 2; // now three spot is moved.
					}
				}

				// A leading 0,0,0 triple is added whenever the first range does not start at CID
				// 0.
				if (arrayCids.Count > 0 && arrayCids[0] != 0)
				{
					arrayCids.InsertRange(0, new int[3]); // insert 2 char id and 1 width. range cid 0-0, width default value is 0.
				}

				activatorSet.SearchDialog = arrayCids.ToArray();
			}

			// W2 follows the same scheme with five values per entry: start, end, vertical width
			// and the two position values. The array form reads groups of three and drops any
			// leftover values.
			PdfCosArray cosCidVWidths = idLength[PdfNames.W2] as PdfCosArray;
			if (cosCidVWidths != null)
			{
				int cid;
				int code;
				int wy;
				int vx;
				int vy;
				int wLength;
				int i;
				int k;

				PdfCosArray secondCV = null;
				List<int> wArrayCidsV = new List<int>();
				int j = 0;
				wLength = cosCidVWidths.Length;
				for (i = 0; i < wLength; i++)
				{
					cid = (ushort)cosCidVWidths.GetElementAsNumber(i);
					if (i + 1 >= wLength)
						break;
					secondCV = cosCidVWidths[i + 1] as PdfCosArray;
					j = wArrayCidsV.Count; // j is initialize to point the last entry. 5 values (cid-start, cid-end, wy, vx, vy) constitute cid vertical width array 
					for (k = wArrayCidsV.Count - 5; k >= 0; k -= 5)
					{
						if (cid >= wArrayCidsV[k])
							break;
						j = k;
					}

					if (secondCV != null)
					{
						int secondWLength = secondCV.Length / 3;
						for (k = 0; k < secondWLength; k++)
						{
							wy = (int)secondCV.GetElementAsNumber(3 * k);
							vx = (int)secondCV.GetElementAsNumber(3 * k + 1);
							vy = (int)secondCV.GetElementAsNumber(3 * k + 2);
							wArrayCidsV.Insert(j++, (ushort)(cid + k)); // set start range
							wArrayCidsV.Insert(j++, (ushort)(cid + k)); // set end range
							wArrayCidsV.Insert(j++, wy);
							wArrayCidsV.Insert(j++, vx);
							wArrayCidsV.Insert(j++, vy);
						}
						i++; // two spot is moved.
					}
					else
					{
						// The range form needs four values after the CID, or parsing stops.
						if (i + 4 >= wLength)
							break;
						code = (int)cosCidVWidths.GetElementAsNumber(i + 1);
						wy = (int)cosCidVWidths.GetElementAsNumber(i + 2);
						vx = (int)cosCidVWidths.GetElementAsNumber(i + 3);
						vy = (int)cosCidVWidths.GetElementAsNumber(i + 4);
						wArrayCidsV.Insert(j++, cid);
						wArrayCidsV.Insert(j++, code);
						wArrayCidsV.Insert(j++, wy);
						wArrayCidsV.Insert(j++, vx);
						wArrayCidsV.Insert(j++, vy);
						i += 4; // now five spot is moved.
					}
				}

				if (wArrayCidsV.Count > 0)
				{
					if (wArrayCidsV[0] != 0)
					{
						wArrayCidsV.InsertRange(0, new int[5]); // insert 2 char id and 3 width values. range cid 0-0, default value is 0.
					}
				}
				activatorSet.DisconnectResource = wArrayCidsV.ToArray();
			}

			return activatorSet;
		}
		/// <summary>
		/// Builds a Type3 context: gets the Type3 program, applies FontMatrix and FontBBox, maps
		/// codes and widths with the shared helpers, then loads CharProcs.
		/// </summary>
		internal static ContextConverter ResolveProcess(PdfCosDictionary idLength)
		{
			string schemaMethod = idLength.GetKeyValueAsString(PdfNames.BaseFont, "");

			ContextConverter activatorSet = new ContextConverter();
			activatorSet.EditAspect = DeploymentContext.NavigateAssembly(null, PdfSimpleFontTypes.Type3, "", 0, false, false, false);
			QueueFactory type3FontWin = activatorSet.EditAspect.TestActivator as QueueFactory;
			var cosFontMatrix = idLength[PdfNames.FontMatrix] as PdfCosArray; //MUST exist in Type3 font.
			if (cosFontMatrix != null) // MUST be present for type 3 font.
			{
				switch (cosFontMatrix.Length)
				{
					// Only a six-element matrix is applied; arrays of any other length leave
					// ExtractLine unchanged.
					case 6:
						var vals = StubSite.QuoteXmlFile(cosFontMatrix);
						type3FontWin.ExtractLine = new PdfMatrix(
							vals[0], vals[1], vals[2],
							vals[3], vals[4], vals[5]);
						break;
				}
			}

			// transform Type3 FontBBox (characteristics of the font glyphs) into device space
			var cosFontBBox = idLength[PdfNames.FontBBox] as PdfCosArray; //MUST exist in Type3 font.
			if (cosFontBBox != null) // MUST be present for type 3 font.
			{
				switch (cosFontBBox.Length)
				{
					case 4:

						var vals = StubSite.QuoteXmlFile(cosFontBBox);
						type3FontWin.ResolveOptions = vals;
						break;
				}
			}

			// The box is transformed with the current matrix even when FontBBox was absent or not
			// four elements long; in that case the existing ResolveOptions are used.
			type3FontWin.ResolveOptions = type3FontWin.ExtractLine.TransformRectangle(
				type3FontWin.ResolveOptions[0], type3FontWin.ResolveOptions[1], type3FontWin.ResolveOptions[2], type3FontWin.ResolveOptions[3]);

			OrderDevice(activatorSet, idLength);
			// A matrix [0.001 0 0 0.001 0 0] gives a factor of 1, so the Widths are used as
			// written.
			ClearImage(activatorSet, idLength, type3FontWin.ExtractLine.M11 * 1000);

			PdfCosDictionary cosCharProcs = idLength[PdfNames.CharProcs] as PdfCosDictionary;
			// Glyph procedures are loaded last, after the matrix, box, code table and widths are
			// set.
			if (cosCharProcs != null)
				type3FontWin.DeployResource(cosCharProcs);
			
			return activatorSet;
		}

	}
}
