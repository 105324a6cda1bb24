/*
 * Picks per-name lookup tables and answers glyph queries from them for the macOS renderer.
 * DisableToolbar normalizes a name. It removes a marker string and maps any alias found in the
 * timerEnabled groups to that group's first entry, falling back to a default name.
 * DisposePartition uses the normalized name to pick a name-to-index dictionary (lastGenerator) and
 * a matching byte[] array (valuesPosition), then installs one Windows Unicode encoding record.
 * GenerateDrive later reads through those two fields, so it relies on DisposePartition having run
 * first. The static CopyPane pairs the same dictionaries with int arrays to build a 256-entry
 * triple table, and TestDialog fills one of those dictionaries, currentOptions.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EditorAttribute : TemplateTree
	{
		/// <summary>
		/// Fills currentOptions, the dictionary that DisposePartition and CopyPane select for the
		/// RegisterOutline(42546) name, with indices 0 through 222 in assignment order. That index
		/// later picks an element of addressCount (in DisposePartition) or nameAvailable (in
		/// CopyPane), so each index must stay within those arrays. It must run before either method
		/// consults that table.
		/// </summary>
		private static void TestDialog()
		{
			// A new dictionary replaces any earlier one, so entries from a previous call are
			// discarded; keys compare with the default ordinal string comparer.
			currentOptions = new Dictionary<string, int>();
			currentOptions[FunctionLayout.RegisterOutline(30922)] = 0;
			currentOptions[FunctionLayout.RegisterOutline(30933)] = 1;
			currentOptions[FunctionLayout.RegisterOutline(30946)] = 2;
			currentOptions[FunctionLayout.RegisterOutline(30963)] = 3;
			currentOptions[FunctionLayout.RegisterOutline(30984)] = 4;
			currentOptions[FunctionLayout.RegisterOutline(30997)] = 5;
			currentOptions[FunctionLayout.RegisterOutline(31012)] = 6;
			currentOptions[FunctionLayout.RegisterOutline(31807)] = 7;
			currentOptions[FunctionLayout.RegisterOutline(31052)] = 8;
			currentOptions[FunctionLayout.RegisterOutline(31071)] = 9;
			currentOptions[FunctionLayout.RegisterOutline(31092)] = 10;
			currentOptions[FunctionLayout.RegisterOutline(31109)] = 11;
			currentOptions[FunctionLayout.RegisterOutline(31118)] = 12;
			currentOptions[FunctionLayout.RegisterOutline(31129)] = 13;
			currentOptions[FunctionLayout.RegisterOutline(31142)] = 14;
			currentOptions[FunctionLayout.RegisterOutline(31155)] = 15;
			currentOptions[FunctionLayout.RegisterOutline(31166)] = 16;
			currentOptions[FunctionLayout.RegisterOutline(31175)] = 17;
			currentOptions[FunctionLayout.RegisterOutline(31182)] = 18;
			currentOptions[FunctionLayout.RegisterOutline(31189)] = 19;
			currentOptions[FunctionLayout.RegisterOutline(31200)] = 20;
			currentOptions[FunctionLayout.RegisterOutline(31209)] = 21;
			currentOptions[FunctionLayout.RegisterOutline(31218)] = 22;
			currentOptions[FunctionLayout.RegisterOutline(31225)] = 23;
			currentOptions[FunctionLayout.RegisterOutline(31236)] = 24;
			currentOptions[FunctionLayout.RegisterOutline(31247)] = 25;
			currentOptions[FunctionLayout.RegisterOutline(31256)] = 26;
			currentOptions[FunctionLayout.RegisterOutline(31267)] = 27;
			currentOptions[FunctionLayout.RegisterOutline(31286)] = 28;
			currentOptions[FunctionLayout.RegisterOutline(31295)] = 29;
			currentOptions[FunctionLayout.RegisterOutline(31306)] = 30;
			currentOptions[FunctionLayout.RegisterOutline(31321)] = 31;
			currentOptions[FunctionLayout.RegisterOutline(31338)] = 32;
			currentOptions[FunctionLayout.RegisterOutline(31343)] = 33;
			currentOptions[FunctionLayout.RegisterOutline(31346)] = 34;
			currentOptions[FunctionLayout.RegisterOutline(31349)] = 35;
			currentOptions[FunctionLayout.RegisterOutline(31352)] = 36;
			currentOptions[FunctionLayout.RegisterOutline(31355)] = 37;
			currentOptions[FunctionLayout.RegisterOutline(31358)] = 38;
			currentOptions[FunctionLayout.RegisterOutline(31361)] = 39;
			currentOptions[FunctionLayout.RegisterOutline(166)] = 40;
			currentOptions[FunctionLayout.RegisterOutline(31364)] = 41;
			currentOptions[FunctionLayout.RegisterOutline(31367)] = 42;
			currentOptions[FunctionLayout.RegisterOutline(31370)] = 43;
			currentOptions[FunctionLayout.RegisterOutline(31373)] = 44;
			currentOptions[FunctionLayout.RegisterOutline(31376)] = 45;
			currentOptions[FunctionLayout.RegisterOutline(31379)] = 46;
			currentOptions[FunctionLayout.RegisterOutline(31382)] = 47;
			currentOptions[FunctionLayout.RegisterOutline(31385)] = 48;
			currentOptions[FunctionLayout.RegisterOutline(31388)] = 49;
			currentOptions[FunctionLayout.RegisterOutline(31391)] = 50;
			currentOptions[FunctionLayout.RegisterOutline(31394)] = 51;
			currentOptions[FunctionLayout.RegisterOutline(31397)] = 52;
			currentOptions[FunctionLayout.RegisterOutline(31400)] = 53;
			currentOptions[FunctionLayout.RegisterOutline(163)] = 54;
			currentOptions[FunctionLayout.RegisterOutline(31403)] = 55;
			currentOptions[FunctionLayout.RegisterOutline(31406)] = 56;
			currentOptions[FunctionLayout.RegisterOutline(31409)] = 57;
			currentOptions[FunctionLayout.RegisterOutline(31412)] = 58;
			currentOptions[FunctionLayout.RegisterOutline(31415)] = 59;
			currentOptions[FunctionLayout.RegisterOutline(31438)] = 60;
			currentOptions[FunctionLayout.RegisterOutline(31457)] = 61;
			currentOptions[FunctionLayout.RegisterOutline(31482)] = 62;
			currentOptions[FunctionLayout.RegisterOutline(31505)] = 63;
			currentOptions[FunctionLayout.RegisterOutline(32229)] = 64;
			currentOptions[FunctionLayout.RegisterOutline(31545)] = 65;
			currentOptions[FunctionLayout.RegisterOutline(31548)] = 66;
			currentOptions[FunctionLayout.RegisterOutline(31551)] = 67;
			currentOptions[FunctionLayout.RegisterOutline(31554)] = 68;
			currentOptions[FunctionLayout.RegisterOutline(31557)] = 69;
			currentOptions[FunctionLayout.RegisterOutline(31560)] = 70;
			currentOptions[FunctionLayout.RegisterOutline(31563)] = 71;
			currentOptions[FunctionLayout.RegisterOutline(31566)] = 72;
			currentOptions[FunctionLayout.RegisterOutline(31569)] = 73;
			currentOptions[FunctionLayout.RegisterOutline(31572)] = 74;
			currentOptions[FunctionLayout.RegisterOutline(31575)] = 75;
			currentOptions[FunctionLayout.RegisterOutline(31578)] = 76;
			currentOptions[FunctionLayout.RegisterOutline(31581)] = 77;
			currentOptions[FunctionLayout.RegisterOutline(31584)] = 78;
			currentOptions[FunctionLayout.RegisterOutline(31587)] = 79;
			currentOptions[FunctionLayout.RegisterOutline(31590)] = 80;
			currentOptions[FunctionLayout.RegisterOutline(31593)] = 81;
			currentOptions[FunctionLayout.RegisterOutline(31596)] = 82;
			currentOptions[FunctionLayout.RegisterOutline(31599)] = 83;
			currentOptions[FunctionLayout.RegisterOutline(31602)] = 84;
			currentOptions[FunctionLayout.RegisterOutline(31605)] = 85;
			currentOptions[FunctionLayout.RegisterOutline(31608)] = 86;
			currentOptions[FunctionLayout.RegisterOutline(31611)] = 87;
			currentOptions[FunctionLayout.RegisterOutline(31614)] = 88;
			currentOptions[FunctionLayout.RegisterOutline(31617)] = 89;
			currentOptions[FunctionLayout.RegisterOutline(31620)] = 90;
			currentOptions[FunctionLayout.RegisterOutline(31623)] = 91;
			currentOptions[FunctionLayout.RegisterOutline(31642)] = 92;
			currentOptions[FunctionLayout.RegisterOutline(31649)] = 93;
			currentOptions[FunctionLayout.RegisterOutline(31670)] = 94;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 95;
			currentOptions[FunctionLayout.RegisterOutline(38015)] = 96;
			// This reuses the argument from index 95. If RegisterOutline yields the same string
			// for it, the indexer replaces the earlier value instead of throwing as Add would, so
			// such a key ends holding the last index assigned to it (125 here, after the later
			// repeats).
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 97;
			currentOptions[FunctionLayout.RegisterOutline(32054)] = 98;
			currentOptions[FunctionLayout.RegisterOutline(31762)] = 99;
			currentOptions[FunctionLayout.RegisterOutline(32083)] = 100;
			currentOptions[FunctionLayout.RegisterOutline(32164)] = 101;
			currentOptions[FunctionLayout.RegisterOutline(31961)] = 102;
			currentOptions[FunctionLayout.RegisterOutline(31974)] = 103;
			currentOptions[FunctionLayout.RegisterOutline(32251)] = 104;
			currentOptions[FunctionLayout.RegisterOutline(32181)] = 105;
			currentOptions[FunctionLayout.RegisterOutline(33275)] = 106;
			currentOptions[FunctionLayout.RegisterOutline(31882)] = 107;
			currentOptions[FunctionLayout.RegisterOutline(32483)] = 108;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 109;
			currentOptions[FunctionLayout.RegisterOutline(33388)] = 110;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 111;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 112;
			currentOptions[FunctionLayout.RegisterOutline(31526)] = 113;
			currentOptions[FunctionLayout.RegisterOutline(31031)] = 114;
			currentOptions[FunctionLayout.RegisterOutline(31830)] = 115;
			currentOptions[FunctionLayout.RegisterOutline(32108)] = 116;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 117;
			currentOptions[FunctionLayout.RegisterOutline(31948)] = 118;
			currentOptions[FunctionLayout.RegisterOutline(32416)] = 119;
			currentOptions[FunctionLayout.RegisterOutline(32272)] = 120;
			currentOptions[FunctionLayout.RegisterOutline(32636)] = 121;
			currentOptions[FunctionLayout.RegisterOutline(33740)] = 122;
			currentOptions[FunctionLayout.RegisterOutline(31909)] = 123;
			currentOptions[FunctionLayout.RegisterOutline(32561)] = 124;
			currentOptions[FunctionLayout.RegisterOutline(32041)] = 125;
			currentOptions[FunctionLayout.RegisterOutline(33853)] = 126;
			currentOptions[FunctionLayout.RegisterOutline(33369)] = 127;
			currentOptions[FunctionLayout.RegisterOutline(31691)] = 128;
			currentOptions[FunctionLayout.RegisterOutline(31712)] = 129;
			currentOptions[FunctionLayout.RegisterOutline(31721)] = 130;
			currentOptions[FunctionLayout.RegisterOutline(31790)] = 131;
			currentOptions[FunctionLayout.RegisterOutline(31755)] = 132;
			currentOptions[FunctionLayout.RegisterOutline(32741)] = 133;
			currentOptions[FunctionLayout.RegisterOutline(31775)] = 134;
			currentOptions[FunctionLayout.RegisterOutline(32326)] = 135;
			currentOptions[FunctionLayout.RegisterOutline(32917)] = 136;
			currentOptions[FunctionLayout.RegisterOutline(32434)] = 137;
			currentOptions[FunctionLayout.RegisterOutline(31855)] = 138;
			currentOptions[FunctionLayout.RegisterOutline(32610)] = 139;
			// Reuses the argument from index 13; under the same overwrite rule that key ends
			// mapped to 140 rather than 13.
			currentOptions[FunctionLayout.RegisterOutline(31129)] = 140;
			currentOptions[FunctionLayout.RegisterOutline(32834)] = 141;
			currentOptions[FunctionLayout.RegisterOutline(32283)] = 142;
			currentOptions[FunctionLayout.RegisterOutline(32760)] = 143;
			currentOptions[FunctionLayout.RegisterOutline(32677)] = 144;
			currentOptions[FunctionLayout.RegisterOutline(32811)] = 145;
			currentOptions[FunctionLayout.RegisterOutline(32890)] = 146;
			currentOptions[FunctionLayout.RegisterOutline(32240)] = 147;
			currentOptions[FunctionLayout.RegisterOutline(32631)] = 148;
			currentOptions[FunctionLayout.RegisterOutline(32022)] = 149;
			currentOptions[FunctionLayout.RegisterOutline(31993)] = 150;
			currentOptions[FunctionLayout.RegisterOutline(32352)] = 151;
			currentOptions[FunctionLayout.RegisterOutline(32587)] = 152;
			currentOptions[FunctionLayout.RegisterOutline(32488)] = 153;
			currentOptions[FunctionLayout.RegisterOutline(32135)] = 154;
			currentOptions[FunctionLayout.RegisterOutline(32707)] = 155;
			currentOptions[FunctionLayout.RegisterOutline(32662)] = 156;
			currentOptions[FunctionLayout.RegisterOutline(32784)] = 157;
			currentOptions[FunctionLayout.RegisterOutline(32204)] = 158;
			currentOptions[FunctionLayout.RegisterOutline(32991)] = 159;
			currentOptions[FunctionLayout.RegisterOutline(32936)] = 160;
			currentOptions[FunctionLayout.RegisterOutline(32949)] = 161;
			currentOptions[FunctionLayout.RegisterOutline(33015)] = 162;
			currentOptions[FunctionLayout.RegisterOutline(32972)] = 163;
			currentOptions[FunctionLayout.RegisterOutline(33004)] = 164;
			currentOptions[FunctionLayout.RegisterOutline(32429)] = 165;
			currentOptions[FunctionLayout.RegisterOutline(33028)] = 166;
			currentOptions[FunctionLayout.RegisterOutline(33100)] = 167;
			currentOptions[FunctionLayout.RegisterOutline(33045)] = 168;
			currentOptions[FunctionLayout.RegisterOutline(33058)] = 169;
			currentOptions[FunctionLayout.RegisterOutline(33081)] = 170;
			currentOptions[FunctionLayout.RegisterOutline(33168)] = 171;
			currentOptions[FunctionLayout.RegisterOutline(33113)] = 172;
			currentOptions[FunctionLayout.RegisterOutline(33126)] = 173;
			currentOptions[FunctionLayout.RegisterOutline(33149)] = 174;
			currentOptions[FunctionLayout.RegisterOutline(32655)] = 175;
			currentOptions[FunctionLayout.RegisterOutline(33181)] = 176;
			currentOptions[FunctionLayout.RegisterOutline(33249)] = 177;
			currentOptions[FunctionLayout.RegisterOutline(33194)] = 178;
			currentOptions[FunctionLayout.RegisterOutline(33207)] = 179;
			currentOptions[FunctionLayout.RegisterOutline(33262)] = 180;
			currentOptions[FunctionLayout.RegisterOutline(33230)] = 181;
			currentOptions[FunctionLayout.RegisterOutline(32873)] = 182;
			currentOptions[FunctionLayout.RegisterOutline(32470)] = 183;
			currentOptions[FunctionLayout.RegisterOutline(33343)] = 184;
			currentOptions[FunctionLayout.RegisterOutline(33288)] = 185;
			currentOptions[FunctionLayout.RegisterOutline(33301)] = 186;
			currentOptions[FunctionLayout.RegisterOutline(33324)] = 187;
			currentOptions[FunctionLayout.RegisterOutline(33356)] = 188;
			currentOptions[FunctionLayout.RegisterOutline(32696)] = 189;
			currentOptions[FunctionLayout.RegisterOutline(32566)] = 190;
			currentOptions[FunctionLayout.RegisterOutline(33456)] = 191;
			currentOptions[FunctionLayout.RegisterOutline(33401)] = 192;
			currentOptions[FunctionLayout.RegisterOutline(33414)] = 193;
			currentOptions[FunctionLayout.RegisterOutline(33480)] = 194;
			currentOptions[FunctionLayout.RegisterOutline(33437)] = 195;
			currentOptions[FunctionLayout.RegisterOutline(33469)] = 196;
			currentOptions[FunctionLayout.RegisterOutline(32513)] = 197;
			currentOptions[FunctionLayout.RegisterOutline(33493)] = 198;
			currentOptions[FunctionLayout.RegisterOutline(33565)] = 199;
			currentOptions[FunctionLayout.RegisterOutline(33510)] = 200;
			currentOptions[FunctionLayout.RegisterOutline(33523)] = 201;
			currentOptions[FunctionLayout.RegisterOutline(33546)] = 202;
			currentOptions[FunctionLayout.RegisterOutline(33633)] = 203;
			currentOptions[FunctionLayout.RegisterOutline(33578)] = 204;
			currentOptions[FunctionLayout.RegisterOutline(33591)] = 205;
			currentOptions[FunctionLayout.RegisterOutline(33614)] = 206;
			currentOptions[FunctionLayout.RegisterOutline(32866)] = 207;
			currentOptions[FunctionLayout.RegisterOutline(33646)] = 208;
			currentOptions[FunctionLayout.RegisterOutline(33714)] = 209;
			currentOptions[FunctionLayout.RegisterOutline(33659)] = 210;
			currentOptions[FunctionLayout.RegisterOutline(33672)] = 211;
			currentOptions[FunctionLayout.RegisterOutline(33727)] = 212;
			currentOptions[FunctionLayout.RegisterOutline(33695)] = 213;
			currentOptions[FunctionLayout.RegisterOutline(32728)] = 214;
			currentOptions[FunctionLayout.RegisterOutline(32548)] = 215;
			currentOptions[FunctionLayout.RegisterOutline(33808)] = 216;
			currentOptions[FunctionLayout.RegisterOutline(33753)] = 217;
			currentOptions[FunctionLayout.RegisterOutline(33766)] = 218;
			currentOptions[FunctionLayout.RegisterOutline(33789)] = 219;
			currentOptions[FunctionLayout.RegisterOutline(33821)] = 220;
			currentOptions[FunctionLayout.RegisterOutline(32773)] = 221;
			currentOptions[FunctionLayout.RegisterOutline(33834)] = 222;
		}

		/// <summary>
		/// Returns windowSet, which DisposePartition sets to a one-record array; read before that
		/// call, it returns whatever windowSet held beforehand.
		/// </summary>
		internal override OtfEncodingRecordTable[] ConnectAssembly => windowSet;

		/// <summary>
		/// Configures this instance for one name: after normalization it chooses the dictionary
		/// (lastGenerator) and byte[] array (valuesPosition) that GenerateDrive reads, then resets
		/// the bounding box and encoding records. The argument must be non-null and at least one
		/// character long, because Substring(1) throws on an empty string.
		/// </summary>
		internal void DisposePartition(string firstGenerator)
		{
			// The first character is dropped without checking what it is, whereas ConnectForm
			// strips one only after a prefix match; DisableToolbar then maps aliases to a group's
			// first entry.
			firstGenerator = DisableToolbar(firstGenerator.Substring(1));
			// DisableToolbar returns this same string for any name it does not recognize, so
			// unknown names land here. A canonical name matching none of the fourteen branches
			// leaves lastGenerator and valuesPosition as they were.
			if (firstGenerator == FunctionLayout.RegisterOutline(42341))
			{
				// Each branch pairs a dictionary with an array; GenerateDrive indexes the array
				// with the dictionary's value without a range check, so every index in a
				// dictionary must fit its paired array.
				lastGenerator = lockLength;
				valuesPosition = firstCategory;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42360))
			{
				lastGenerator = reasonToken;
				valuesPosition = parentTimer;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42389))
			{
				lastGenerator = pathCache;
				valuesPosition = parentId;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42432))
			{
				lastGenerator = sessionCollection;
				valuesPosition = userDataList;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42467))
			{
				lastGenerator = namesDisposed;
				valuesPosition = activeLine;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42482))
			{
				lastGenerator = containerDisposed;
				valuesPosition = childAddress;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42507))
			{
				lastGenerator = wrapperEnabled;
				valuesPosition = categorySet;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42546))
			{
				// currentOptions is the dictionary filled by TestDialog.
				lastGenerator = currentOptions;
				valuesPosition = addressCount;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42577))
			{
				lastGenerator = logAvailable;
				valuesPosition = lockList;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42600))
			{
				lastGenerator = wrapperHandle;
				valuesPosition = timerAvailable;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42621))
			{
				lastGenerator = logPosition;
				valuesPosition = sessionInstance;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42654))
			{
				lastGenerator = lastName;
				valuesPosition = logCount;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42102))
			{
				lastGenerator = childVersion;
				valuesPosition = logCache;
				// Only these last two names set UpdateFunction to 4 and store their own name in
				// EditMenuItem; other branches leave both fields untouched, so values from an
				// earlier call persist.
				UpdateFunction = 4;
				EditMenuItem = FunctionLayout.RegisterOutline(42102);
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42115))
			{
				lastGenerator = containerCount;
				valuesPosition = reasonDisposed;
				UpdateFunction = 4;
				EditMenuItem = FunctionLayout.RegisterOutline(42115);
			}

			// Reset on every call whichever branch ran, to a box built from 0, 0, 1, 1.
			keywordsMap = new BoundingBox(0, 0, 1, 1);

			// Replaces any previous array with a single record. Platform 3 with encoding 1 is the
			// Windows Unicode BMP pairing from the OpenType cmap table, and the record's encoding
			// is set to Unicode to match.
			windowSet = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable table = new OtfEncodingRecordTable();
			table.PlatformID = 3;
			table.EncodingID = 1;
			table.Encoding = Core.Encodings.PdfFontEncoding.Unicode;
			windowSet[0] = table;

			// outputToken is set from the record just placed in windowSet[0].
			outputToken = table;

		}

		/// <summary>
		/// Maps a character code to the code used for lookup. The en dash and the four curly
		/// quotation marks move to their single-byte Windows-1252 positions (0x91 to 0x94 and
		/// 0x96), and every other value returns unchanged.
		/// </summary>
		internal override int SplitWindow(int firstGenerator)
		{
			int glyphID = firstGenerator;

			// The char case labels convert implicitly to int for comparison. For example, U+201C
			// (8220) returns 0x93 (147), U+2013 (8211) returns 0x96 (150), and 'A' (65) returns
			// 65.
			switch (firstGenerator)
			{
				case '–':
					{
						glyphID = 0x96;
						break;
					}
				case '‘':
					{
						glyphID = 0x91;
						break;
					}
				case '’':
					{
						glyphID = 0x92;
						break;
					}
				case '“':
					{
						glyphID = 0x93;
						break;
					}
				case '”':
					{
						glyphID = 0x94;
						break;
					}
			}

			return glyphID;
		}

		/// <summary>
		/// Creates a new WindowQueue bound to this instance on each call and returns the glyph it
		/// produces for the code and path.
		/// </summary>
		protected override GlyphDefinition JoinAssembly(int firstGenerator, double childData, ExtensibleGraphicPath addressDisposed)
		{
			WindowQueue Adapter = new WindowQueue(this);
			return Adapter.RegisterOutline(firstGenerator, addressDisposed);
		}

		/// <summary>
		/// Returns the byte[] entry for a character code through three lookups. childWindow gives
		/// the name stored for the code, lastGenerator gives that name's index, and valuesPosition
		/// at that index is the result. The result is null when the code is 256 or higher, when no
		/// name is stored for it, or when the name is absent from the dictionary.
		/// </summary>
		internal byte[] GenerateDrive(int firstGenerator)
		{
			byte[] fontData = null;
			if (firstGenerator < 256)
			{
				string fileName = null;
				fileName = childWindow[firstGenerator];
				if (fileName != null)
				{
					int fontID = 0;
					// TryGetValue keeps missing names from throwing and leaves the result null.
					// The index it finds is used on valuesPosition, the array DisposePartition
					// paired with this dictionary.
					if (lastGenerator.TryGetValue(fileName, out fontID))
					{
						fontData = valuesPosition[fontID];
					}

				}
			}

			return fontData;
		}

		/// <summary>
		/// Reverse of the childWindow lookup: scans from slot 0 and returns the first slot whose
		/// name equals the argument under ordinal string equality.
		/// </summary>
		internal override int DeleteServer(string firstGenerator)
		{
			int glyphIndex = 0;

			for (int i = 0; i < childWindow.Length; i++)
			{
				if (childWindow[i] == firstGenerator)
				{
					glyphIndex = i;
					break;
				}
			}
			// When nothing matches the result is 0, the same value a match in slot 0 gives; a name
			// stored only in slot 5 returns 5, an absent name returns 0.
			return glyphIndex;
		}
	}


	//Editor Attribute Methods
	internal partial class EditorAttribute
	{
		/// <summary>
		/// Static counterpart of DisposePartition's selection. For the normalized name it picks an
		/// int array (typefaceSet) and the same dictionary DisposePartition would pick, then builds
		/// a flat table of 256 triples. childData supplies the name for each code 0 to 255 and must
		/// hold at least 256 entries, or indexing throws.
		/// </summary>
		internal static int[] CopyPane(string firstGenerator, string[] childData)
		{
			// These defaults are the first table pair; they stay in force when the normalized name
			// matches none of the branches below.
			int[] typefaceSet = firstUri;
			int[] tableDisposed = null;
			var fontTable = lockLength;

			// Same normalization as DisposePartition: the first character is dropped, then aliases
			// map to their group's first entry; an empty string makes Substring throw.
			firstGenerator = DisableToolbar(firstGenerator.Substring(1));
			if (firstGenerator == FunctionLayout.RegisterOutline(42341))
			{
				typefaceSet = firstUri;
				fontTable = lockLength;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42360))
			{
				typefaceSet = childCaption;
				fontTable = reasonToken;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42389))
			{
				typefaceSet = captionCount;
				fontTable = pathCache;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42432))
			{
				typefaceSet = syncObjectCount;
				fontTable = sessionCollection;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42467))
			{
				typefaceSet = queryDisposed;
				fontTable = namesDisposed;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42482))
			{
				typefaceSet = variableAvailable;
				fontTable = containerDisposed;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42507))
			{
				typefaceSet = categoryInstance;
				fontTable = wrapperEnabled;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42546))
			{
				typefaceSet = nameAvailable;
				fontTable = currentOptions;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42577))
			{
				typefaceSet = userDataPosition;
				fontTable = logAvailable;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42600))
			{
				typefaceSet = optionsAvailable;
				fontTable = wrapperHandle;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42621))
			{
				typefaceSet = currentManager;
				fontTable = logPosition;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42654))
			{
				typefaceSet = nextPropStore;
				fontTable = lastName;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42102))
			{
				typefaceSet = idAvailable;
				fontTable = childVersion;
			}
			else if (firstGenerator == FunctionLayout.RegisterOutline(42115))
			{
				typefaceSet = nodeLength;
				fontTable = containerCount;
			}

			double fontID = 0;
			// If the selected int array is null, no table is built and the method returns null.
			if (typefaceSet != null)
			{
				// Three ints per code for codes 0 to 255, 768 in all.
				tableDisposed = new int[256 * 3];
				for (int i = 0; i < 256; i++)
				{
					fontID = 0;
					// A null name, or one missing from the dictionary, leaves the value for that
					// code at 0.
					string fileName = childData[i];
					if (fileName != null)
					{
						int fontIndex = 0;
						if (fontTable.TryGetValue(fileName, out fontIndex))
						{
							fontID = typefaceSet[fontIndex];
						}
					}
					// Code i occupies offsets 3i, 3i+1 and 3i+2 as [i, i, value]. Example: if
					// childData[65] maps to index 7 and typefaceSet[7] is 722, entries 195, 196
					// and 197 hold 65, 65 and 722.
					tableDisposed[3 * i] = i;
					tableDisposed[3 * i + 1] = i;
					tableDisposed[3 * i + 2] = (int)fontID;
				}
			}

			return tableDisposed;
		}

		/// <summary>
		/// Reports whether a name is known, with the same group search as DisableToolbar but
		/// returning a bool instead of the canonical name. Unlike DisposePartition and CopyPane, it
		/// drops one leading character only when the string starts with the RegisterOutline(1)
		/// prefix.
		/// </summary>
		internal static bool ConnectForm(string firstGenerator)
		{
			if (firstGenerator.StartsWith(FunctionLayout.RegisterOutline(1)))
			{
				firstGenerator = firstGenerator.Substring(1);
			}

			// Every occurrence of the RegisterOutline(42679) string is removed before matching, so
			// names that differ only by that marker match the same group.
			firstGenerator = firstGenerator.Replace(FunctionLayout.RegisterOutline(42679), "");
			// Each timerEnabled entry is a group of names treated alike; Array.IndexOf uses
			// default string equality, so matching is exact and case-sensitive.
			for (int i = 0; i < timerEnabled.Length; i++)
			{
				if (Array.IndexOf(timerEnabled[i], firstGenerator) != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Turns a name into its canonical form. After removing the RegisterOutline(42679) string,
		/// it returns the first element of the first timerEnabled group that contains the name, so
		/// every member of a group maps to that group's head. No leading prefix is stripped here;
		/// DisposePartition and CopyPane do that before calling.
		/// </summary>
		internal static string DisableToolbar(string firstGenerator)
		{
			string result = firstGenerator;
			firstGenerator = firstGenerator.Replace(FunctionLayout.RegisterOutline(42679), "");
			bool fontFound = false;
			for (int i = 0; i < timerEnabled.Length; i++)
			{
				if (Array.IndexOf(timerEnabled[i], firstGenerator) != -1)
				{
					// Groups are scanned in order and the first hit wins, so a name listed in
					// groups 2 and 4 resolves to the head of group 2.
					result = timerEnabled[i][0];
					fontFound = true;
					break;
				}

			}

			// Unrecognized names become the RegisterOutline(42341) string, the first name
			// DisposePartition and CopyPane test, so those callers fall back to their first table
			// pair.
			if (!fontFound)
			{
				result = FunctionLayout.RegisterOutline(42341);
			}

			return result;
		}
	}
}
