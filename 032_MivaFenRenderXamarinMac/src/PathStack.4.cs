/*
 * Maps the codes of a single-byte Windows-1252 font encoding to per-glyph data for a fixed set of
 * named fonts. A font name is first reduced to a canonical name by FindFunction, which searches
 * the alias groups in nodeHeader. DisposeSelection then stores that font's name-to-index
 * dictionary and byte-array table in windowCache and lastManager, and the static DetachConfig
 * picks the same dictionary with an int array to build a 256-entry triple table. Show reads the
 * tables DisposeSelection stored: it turns a code into a glyph name through versionDisposed and
 * then into that glyph's bytes. PublishDrive folds some Unicode punctuation into 1252 codes,
 * CheckActivator looks a glyph name back up to its code, and DeployTemplate fills captionEnabled,
 * the default name-to-index dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	//Windows-1252 font encoding
	internal partial class PathStack : TextFileEditor
	{
		#region Methods

		/// <summary>
		/// Selects the tables for one font by name and sets up a single cmap-style encoding record.
		/// If the canonical name matches no branch, windowCache and lastManager keep whatever they
		/// held before, while the bounding box and encoding record below are always replaced.
		/// </summary>
		internal void DisposeSelection(string addressInstance)
		{
			// Drops the first character without checking it, unlike FindOutline, which strips it
			// only when it is a specific prefix. A name that FindFunction cannot place comes back
			// as the first branch's name, so an unknown font selects captionEnabled and
			// parentNames.
			addressInstance = FindFunction(addressInstance.Substring(1));
			// Each branch pairs a name-to-index dictionary with an index-to-bytes table.
			// DetachConfig tests the same names in the same order and uses the same dictionaries,
			// so the two methods stay consistent only while both chains are edited together.
			if (addressInstance == Assistant.DetachQueue(42341))
			{
				windowCache = captionEnabled;
				lastManager = parentNames;
			}
			else if (addressInstance == Assistant.DetachQueue(42360))
			{
				windowCache = firstCategory;
				lastManager = idInitialized;
			}
			else if (addressInstance == Assistant.DetachQueue(42389))
			{
				windowCache = nodeInstance;
				lastManager = firstManager;
			}
			else if (addressInstance == Assistant.DetachQueue(42432))
			{
				windowCache = lastKeywords;
				lastManager = rootData;
			}
			else if (addressInstance == Assistant.DetachQueue(42467))
			{
				windowCache = valuesHeader;
				lastManager = messageCache;
			}
			else if (addressInstance == Assistant.DetachQueue(42482))
			{
				windowCache = logCache;
				lastManager = currentSession;
			}
			else if (addressInstance == Assistant.DetachQueue(42507))
			{
				windowCache = userDataInitialized;
				lastManager = addressCount;
			}
			else if (addressInstance == Assistant.DetachQueue(42546))
			{
				windowCache = namesList;
				lastManager = managerDisposed;
			}
			else if (addressInstance == Assistant.DetachQueue(42577))
			{
				windowCache = windowSet;
				lastManager = variableAvailable;
			}
			else if (addressInstance == Assistant.DetachQueue(42600))
			{
				windowCache = rootName;
				lastManager = logHeader;
			}
			else if (addressInstance == Assistant.DetachQueue(42621))
			{
				windowCache = currentUrl;
				lastManager = childPath;
			}
			else if (addressInstance == Assistant.DetachQueue(42654))
			{
				windowCache = filterID;
				lastManager = firstUri;
			}
			else if (addressInstance == Assistant.DetachQueue(42102))
			{
				// Only this branch and the next one also set ViewForm to 4 and store the selected
				// name in DisablePlugin. The other branches leave those members unchanged from any
				// earlier call.
				windowCache = managerCache;
				lastManager = uriEnabled;
				ViewForm = 4;
				DisablePlugin = Assistant.DetachQueue(42102);
			}
			else if (addressInstance == Assistant.DetachQueue(42115))
			{
				windowCache = handlerAvailable;
				lastManager = namePosition;
				ViewForm = 4;
				DisablePlugin = Assistant.DetachQueue(42115);
			}

			// A unit box from (0,0) to (1,1) replaces the previous value each time this method
			// runs, whichever font was selected.
			rootFont = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			// The array holds exactly one record, and nodeCache refers to that same record object.
			// A change made through either one is therefore seen through both.
			namesToken = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable record = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP
			// pairing. The record's Encoding is then set to WinAnsi, the PDF name for the
			// Windows-1252 code page.
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.WinAnsiEncoding;
			namesToken[0] = record;
			nodeCache = record;
		}

		/// <summary>
		/// Folds some Unicode punctuation code points into their Windows-1252 byte values and
		/// returns every other value unchanged. For example, 8220 (U+201C) becomes 147, and 65
		/// passes through as 65.
		/// </summary>
		internal override int PublishDrive(int addressInstance)
		{
			switch (addressInstance)
			{
				// Only five code points are remapped: U+2018 to 145, U+2019 to 146, U+201C to 147,
				// U+201D to 148 and U+2013 to 150.
				case 8216: //quoteleft = U+2018
					addressInstance = 145;
					break;
				case 8217: //quoteright = U+2019
					addressInstance = 146;
					break;
				case 8220: //quotedblleft = U+201C
					addressInstance = 147;
					break;
				case 8221: //quotedblright = U+201D
					addressInstance = 148;
					break;
				case 8211: //endash = U+2013
					addressInstance = 150;
					break;
				// U+201A and U+201B have their own cases, but these cases only break, so both are
				// returned unchanged, like any unlisted value.
				case 8218: //quotesinglbase = U+201A
					break;
				case 8219: //quotereversed = U+201B
					break;
			}

			return addressInstance;
		}

		/// <summary>
		/// Hands glyph construction to a DeploymentEventArgs built around this instance. Only the
		/// code and the path are passed on to it.
		/// </summary>
		protected override GlyphDefinition CheckAddin(int addressInstance, double queryHeader, ExtensibleGraphicPath currentCategory)
		{
			DeploymentEventArgs instance = new DeploymentEventArgs(this);
			return instance.DetachQueue(addressInstance, currentCategory);
		}

		/// <summary>
		/// Returns the byte data for one 8-bit code in the selected font. It returns null when the
		/// code is 256 or more, when no glyph name is stored for the code, or when the name is
		/// missing from windowCache. A negative code is not caught and fails on the array index.
		/// </summary>
		internal byte[] Show(int addressInstance)
		{
			byte[] data = null;
			if (addressInstance < 256)
			{
				string index = null;
				// versionDisposed maps a code to a glyph name. The name is then looked up in
				// windowCache to get a position in lastManager. Both of those tables come from the
				// latest DisposeSelection call.
				index = versionDisposed[addressInstance];
				if (index != null)
				{
					int itemHeader = 0;
					if (windowCache.TryGetValue(index, out itemHeader))
					{
						data = lastManager[itemHeader];
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Linear reverse lookup from a glyph name to the first code in versionDisposed that holds
		/// it. A name that is not found also yields 0, so the caller cannot tell "not found" apart
		/// from a real match at code 0.
		/// </summary>
		internal override int CheckActivator(string addressInstance)
		{
			int itemInstance = 0;
			for (int nodeHeader = 0; nodeHeader < versionDisposed.Length; nodeHeader++)
			{
				if (versionDisposed[nodeHeader] == addressInstance)
				{
					itemInstance = nodeHeader;
					break;
				}
			}
			return itemInstance;
		}

		/// <summary>
		/// Builds a flat int array of 768 values, one (code, code, value) triple for each of the
		/// 256 codes, for the font named by the first argument. The second argument maps each code
		/// to a glyph name and must have at least 256 entries. If the selected int array is null,
		/// the method returns null.
		/// </summary>
		internal static int[] DetachConfig(string addressInstance, string[] queryHeader)
		{
			// The defaults match the first branch, so a canonical name that matches none of the
			// branches still produces a table from wrapperAvailable and captionEnabled.
			int[] optionHeader = wrapperAvailable;
			int[] dataList = null;
			Dictionary<string, int> optionCount = captionEnabled;
			// Same normalization as DisposeSelection: the first character is dropped
			// unconditionally, and unknown names fall back to the first branch's name.
			addressInstance = FindFunction(addressInstance.Substring(1));
			if (addressInstance == Assistant.DetachQueue(42341))
			{
				optionHeader = wrapperAvailable;
				optionCount = captionEnabled;
			}
			else if (addressInstance == Assistant.DetachQueue(42360))
			{
				optionHeader = userDataPosition;
				optionCount = firstCategory;
			}
			else if (addressInstance == Assistant.DetachQueue(42389))
			{
				optionHeader = childAddress;
				optionCount = nodeInstance;
			}
			else if (addressInstance == Assistant.DetachQueue(42432))
			{
				optionHeader = lineMap;
				optionCount = lastKeywords;
			}
			else if (addressInstance == Assistant.DetachQueue(42467))
			{
				optionHeader = nameToken;
				optionCount = valuesHeader;
			}
			else if (addressInstance == Assistant.DetachQueue(42482))
			{
				optionHeader = timerCount;
				optionCount = logCache;
			}
			else if (addressInstance == Assistant.DetachQueue(42507))
			{
				optionHeader = filterInitialized;
				optionCount = userDataInitialized;
			}
			else if (addressInstance == Assistant.DetachQueue(42546))
			{
				optionHeader = generator;
				optionCount = namesList;
			}
			else if (addressInstance == Assistant.DetachQueue(42577))
			{
				optionHeader = captionID;
				optionCount = windowSet;
			}
			else if (addressInstance == Assistant.DetachQueue(42600))
			{
				optionHeader = previousColor;
				optionCount = rootName;
			}
			else if (addressInstance == Assistant.DetachQueue(42621))
			{
				optionHeader = containerHeader;
				optionCount = currentUrl;
			}
			else if (addressInstance == Assistant.DetachQueue(42654))
			{
				optionHeader = currentSyncObject;
				optionCount = filterID;
			}
			else if (addressInstance == Assistant.DetachQueue(42102))
			{
				optionHeader = pathInitialized;
				optionCount = managerCache;
			}
			else if (addressInstance == Assistant.DetachQueue(42115))
			{
				optionHeader = activeTimer;
				optionCount = handlerAvailable;
			}

			// The value read from the int array is stored in a double and cast back to int when
			// written. A glyph that has no name or no dictionary entry gets 0.
			double type = 0;
			if (optionHeader != null)
			{
				// Worked example: code 65 whose glyph name maps to index 34 writes 65 at offset
				// 195, 65 at offset 196, and optionHeader[34] at offset 197.
				dataList = new int[768];
				for (int dataValues = 0; dataValues < 256; dataValues++)
				{
					type = 0;
					string itemInstance = queryHeader[dataValues];
					if (itemInstance != null)
					{
						int optionID = 0;
						if (optionCount.TryGetValue(itemInstance, out optionID))
						{
							type = optionHeader[optionID];
						}
					}
					// The first two slots of each triple both hold the code itself. Each code is
					// therefore a range that starts and ends on that code, paired with its value.
					dataList[3 * dataValues] = dataValues;
					dataList[3 * dataValues + 1] = dataValues;
					dataList[3 * dataValues + 2] = (int)type;
				}
			}
			return dataList;
		}

		/// <summary>
		/// Reports whether a name belongs to any alias group in nodeHeader. It drops a leading
		/// prefix only when the name actually starts with it, and it removes every occurrence of a
		/// second marker string before searching.
		/// </summary>
		internal static bool FindOutline(string addressInstance)
		{
			if (addressInstance.StartsWith(Assistant.DetachQueue(1)))
			{
				addressInstance = addressInstance.Substring(1);
			}
			addressInstance = addressInstance.Replace(Assistant.DetachQueue(42679), "");

			// nodeHeader is jagged: each inner array is one group of interchangeable names. A
			// match anywhere in a group counts.
			for (int available = 0; available < nodeHeader.Length; available++)
			{
				if (Array.IndexOf(nodeHeader[available], addressInstance) != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Resolves a name to the first entry of the first alias group that contains it. For
		/// example, a name found at position 2 of group 5 returns nodeHeader[5][0].
		/// </summary>
		internal static string FindFunction(string addressInstance)
		{
			string instance = addressInstance;
			// The marker string is removed before the search, but the original, unmodified text is
			// kept as the fallback. That fallback is then overwritten whenever no group matches.
			addressInstance = addressInstance.Replace(Assistant.DetachQueue(42679), "");
			bool count = false;
			for (int available = 0; available < nodeHeader.Length; available++)
			{
				if (Array.IndexOf(nodeHeader[available], addressInstance) != -1)
				{
					instance = nodeHeader[available][0];
					count = true;
					break;
				}
			}

			// A name that matches no group resolves to the first selection name used by
			// DisposeSelection and DetachConfig, so unknown fonts silently use the default tables.
			if (!count)
			{
				instance = Assistant.DetachQueue(42341);
			}
			return instance;
		}

		/// <summary>
		/// Fills captionEnabled, the glyph-name-to-index dictionary used by the default font
		/// selection. The indices run from 0 to 223 and address positions in the paired data
		/// arrays.
		/// </summary>
		private static void DeployTemplate()
		{
			// A fresh dictionary replaces any earlier one, so running this again rebuilds the
			// table from scratch rather than adding to it.
			captionEnabled = new Dictionary<string, int>();
			captionEnabled[Assistant.DetachQueue(30922)] = 0;
			captionEnabled[Assistant.DetachQueue(30933)] = 1;
			captionEnabled[Assistant.DetachQueue(30946)] = 2;
			captionEnabled[Assistant.DetachQueue(30963)] = 3;
			captionEnabled[Assistant.DetachQueue(30984)] = 4;
			captionEnabled[Assistant.DetachQueue(30997)] = 5;
			captionEnabled[Assistant.DetachQueue(31012)] = 6;
			captionEnabled[Assistant.DetachQueue(31807)] = 7;
			captionEnabled[Assistant.DetachQueue(31052)] = 8;
			captionEnabled[Assistant.DetachQueue(31071)] = 9;
			captionEnabled[Assistant.DetachQueue(31092)] = 10;
			captionEnabled[Assistant.DetachQueue(31109)] = 11;
			captionEnabled[Assistant.DetachQueue(31118)] = 12;
			captionEnabled[Assistant.DetachQueue(31129)] = 13;
			captionEnabled[Assistant.DetachQueue(31142)] = 14;
			captionEnabled[Assistant.DetachQueue(31155)] = 15;
			captionEnabled[Assistant.DetachQueue(31166)] = 16;
			captionEnabled[Assistant.DetachQueue(31175)] = 17;
			captionEnabled[Assistant.DetachQueue(31182)] = 18;
			captionEnabled[Assistant.DetachQueue(31189)] = 19;
			captionEnabled[Assistant.DetachQueue(31200)] = 20;
			captionEnabled[Assistant.DetachQueue(31209)] = 21;
			captionEnabled[Assistant.DetachQueue(31218)] = 22;
			captionEnabled[Assistant.DetachQueue(31225)] = 23;
			captionEnabled[Assistant.DetachQueue(31236)] = 24;
			captionEnabled[Assistant.DetachQueue(31247)] = 25;
			captionEnabled[Assistant.DetachQueue(31256)] = 26;
			captionEnabled[Assistant.DetachQueue(31267)] = 27;
			captionEnabled[Assistant.DetachQueue(31286)] = 28;
			captionEnabled[Assistant.DetachQueue(31295)] = 29;
			captionEnabled[Assistant.DetachQueue(31306)] = 30;
			captionEnabled[Assistant.DetachQueue(31321)] = 31;
			captionEnabled[Assistant.DetachQueue(31338)] = 32;
			captionEnabled[Assistant.DetachQueue(31343)] = 33;
			captionEnabled[Assistant.DetachQueue(31346)] = 34;
			captionEnabled[Assistant.DetachQueue(31349)] = 35;
			captionEnabled[Assistant.DetachQueue(31352)] = 36;
			captionEnabled[Assistant.DetachQueue(31355)] = 37;
			captionEnabled[Assistant.DetachQueue(31358)] = 38;
			captionEnabled[Assistant.DetachQueue(31361)] = 39;
			captionEnabled[Assistant.DetachQueue(166)] = 40;
			captionEnabled[Assistant.DetachQueue(31364)] = 41;
			captionEnabled[Assistant.DetachQueue(31367)] = 42;
			captionEnabled[Assistant.DetachQueue(31370)] = 43;
			captionEnabled[Assistant.DetachQueue(31373)] = 44;
			captionEnabled[Assistant.DetachQueue(31376)] = 45;
			captionEnabled[Assistant.DetachQueue(31379)] = 46;
			captionEnabled[Assistant.DetachQueue(31382)] = 47;
			captionEnabled[Assistant.DetachQueue(31385)] = 48;
			captionEnabled[Assistant.DetachQueue(31388)] = 49;
			captionEnabled[Assistant.DetachQueue(31391)] = 50;
			captionEnabled[Assistant.DetachQueue(31394)] = 51;
			captionEnabled[Assistant.DetachQueue(31397)] = 52;
			captionEnabled[Assistant.DetachQueue(31400)] = 53;
			captionEnabled[Assistant.DetachQueue(163)] = 54;
			captionEnabled[Assistant.DetachQueue(31403)] = 55;
			captionEnabled[Assistant.DetachQueue(31406)] = 56;
			captionEnabled[Assistant.DetachQueue(31409)] = 57;
			captionEnabled[Assistant.DetachQueue(31412)] = 58;
			captionEnabled[Assistant.DetachQueue(31415)] = 59;
			captionEnabled[Assistant.DetachQueue(31438)] = 60;
			captionEnabled[Assistant.DetachQueue(31457)] = 61;
			captionEnabled[Assistant.DetachQueue(31482)] = 62;
			captionEnabled[Assistant.DetachQueue(31505)] = 63;
			captionEnabled[Assistant.DetachQueue(32229)] = 64;
			captionEnabled[Assistant.DetachQueue(31545)] = 65;
			captionEnabled[Assistant.DetachQueue(31548)] = 66;
			captionEnabled[Assistant.DetachQueue(31551)] = 67;
			captionEnabled[Assistant.DetachQueue(31554)] = 68;
			captionEnabled[Assistant.DetachQueue(31557)] = 69;
			captionEnabled[Assistant.DetachQueue(31560)] = 70;
			captionEnabled[Assistant.DetachQueue(31563)] = 71;
			captionEnabled[Assistant.DetachQueue(31566)] = 72;
			captionEnabled[Assistant.DetachQueue(31569)] = 73;
			captionEnabled[Assistant.DetachQueue(31572)] = 74;
			captionEnabled[Assistant.DetachQueue(31575)] = 75;
			captionEnabled[Assistant.DetachQueue(31578)] = 76;
			captionEnabled[Assistant.DetachQueue(31581)] = 77;
			captionEnabled[Assistant.DetachQueue(31584)] = 78;
			captionEnabled[Assistant.DetachQueue(31587)] = 79;
			captionEnabled[Assistant.DetachQueue(31590)] = 80;
			captionEnabled[Assistant.DetachQueue(31593)] = 81;
			captionEnabled[Assistant.DetachQueue(31596)] = 82;
			captionEnabled[Assistant.DetachQueue(31599)] = 83;
			captionEnabled[Assistant.DetachQueue(31602)] = 84;
			captionEnabled[Assistant.DetachQueue(31605)] = 85;
			captionEnabled[Assistant.DetachQueue(31608)] = 86;
			captionEnabled[Assistant.DetachQueue(31611)] = 87;
			captionEnabled[Assistant.DetachQueue(31614)] = 88;
			captionEnabled[Assistant.DetachQueue(31617)] = 89;
			captionEnabled[Assistant.DetachQueue(31620)] = 90;
			captionEnabled[Assistant.DetachQueue(31623)] = 91;
			captionEnabled[Assistant.DetachQueue(31642)] = 92;
			captionEnabled[Assistant.DetachQueue(31649)] = 93;
			captionEnabled[Assistant.DetachQueue(31670)] = 94;
			// The argument 32041 is used here and again for indices 97, 109, 111, 112, 117 and
			// 125. The dictionary indexer overwrites on a repeated key, so if these calls yield
			// the same string, lookups for it return 125.
			captionEnabled[Assistant.DetachQueue(32041)] = 95;
			captionEnabled[Assistant.DetachQueue(38015)] = 96;
			captionEnabled[Assistant.DetachQueue(32041)] = 97;
			captionEnabled[Assistant.DetachQueue(32054)] = 98;
			captionEnabled[Assistant.DetachQueue(31762)] = 99;
			captionEnabled[Assistant.DetachQueue(32083)] = 100;
			captionEnabled[Assistant.DetachQueue(32164)] = 101;
			captionEnabled[Assistant.DetachQueue(31961)] = 102;
			captionEnabled[Assistant.DetachQueue(31974)] = 103;
			captionEnabled[Assistant.DetachQueue(32251)] = 104;
			captionEnabled[Assistant.DetachQueue(32181)] = 105;
			captionEnabled[Assistant.DetachQueue(33275)] = 106;
			captionEnabled[Assistant.DetachQueue(31882)] = 107;
			captionEnabled[Assistant.DetachQueue(32483)] = 108;
			captionEnabled[Assistant.DetachQueue(32041)] = 109;
			captionEnabled[Assistant.DetachQueue(33388)] = 110;
			captionEnabled[Assistant.DetachQueue(32041)] = 111;
			captionEnabled[Assistant.DetachQueue(32041)] = 112;
			captionEnabled[Assistant.DetachQueue(31526)] = 113;
			captionEnabled[Assistant.DetachQueue(31031)] = 114;
			captionEnabled[Assistant.DetachQueue(31830)] = 115;
			captionEnabled[Assistant.DetachQueue(32108)] = 116;
			captionEnabled[Assistant.DetachQueue(32041)] = 117;
			captionEnabled[Assistant.DetachQueue(31948)] = 118;
			captionEnabled[Assistant.DetachQueue(32416)] = 119;
			captionEnabled[Assistant.DetachQueue(32272)] = 120;
			captionEnabled[Assistant.DetachQueue(32636)] = 121;
			captionEnabled[Assistant.DetachQueue(33740)] = 122;
			captionEnabled[Assistant.DetachQueue(31909)] = 123;
			captionEnabled[Assistant.DetachQueue(32561)] = 124;
			captionEnabled[Assistant.DetachQueue(32041)] = 125;
			captionEnabled[Assistant.DetachQueue(33853)] = 126;
			captionEnabled[Assistant.DetachQueue(33369)] = 127;
			captionEnabled[Assistant.DetachQueue(31691)] = 128;
			captionEnabled[Assistant.DetachQueue(31712)] = 129;
			captionEnabled[Assistant.DetachQueue(31721)] = 130;
			captionEnabled[Assistant.DetachQueue(31790)] = 131;
			captionEnabled[Assistant.DetachQueue(31755)] = 132;
			captionEnabled[Assistant.DetachQueue(32741)] = 133;
			captionEnabled[Assistant.DetachQueue(31775)] = 134;
			captionEnabled[Assistant.DetachQueue(32326)] = 135;
			captionEnabled[Assistant.DetachQueue(32917)] = 136;
			captionEnabled[Assistant.DetachQueue(32434)] = 137;
			captionEnabled[Assistant.DetachQueue(31855)] = 138;
			captionEnabled[Assistant.DetachQueue(32610)] = 139;
			// The argument 31129 was also used for index 13. If it yields the same string, this
			// assignment replaces 13 with 140.
			captionEnabled[Assistant.DetachQueue(31129)] = 140;
			captionEnabled[Assistant.DetachQueue(32834)] = 141;
			captionEnabled[Assistant.DetachQueue(32283)] = 142;
			captionEnabled[Assistant.DetachQueue(32760)] = 143;
			captionEnabled[Assistant.DetachQueue(32677)] = 144;
			captionEnabled[Assistant.DetachQueue(32811)] = 145;
			captionEnabled[Assistant.DetachQueue(32890)] = 146;
			captionEnabled[Assistant.DetachQueue(32240)] = 147;
			captionEnabled[Assistant.DetachQueue(32631)] = 148;
			captionEnabled[Assistant.DetachQueue(32022)] = 149;
			captionEnabled[Assistant.DetachQueue(31993)] = 150;
			captionEnabled[Assistant.DetachQueue(32352)] = 151;
			captionEnabled[Assistant.DetachQueue(32587)] = 152;
			captionEnabled[Assistant.DetachQueue(32488)] = 153;
			captionEnabled[Assistant.DetachQueue(32135)] = 154;
			captionEnabled[Assistant.DetachQueue(32707)] = 155;
			captionEnabled[Assistant.DetachQueue(32662)] = 156;
			captionEnabled[Assistant.DetachQueue(32784)] = 157;
			captionEnabled[Assistant.DetachQueue(32204)] = 158;
			captionEnabled[Assistant.DetachQueue(32991)] = 159;
			captionEnabled[Assistant.DetachQueue(32936)] = 160;
			captionEnabled[Assistant.DetachQueue(32949)] = 161;
			captionEnabled[Assistant.DetachQueue(33015)] = 162;
			captionEnabled[Assistant.DetachQueue(32972)] = 163;
			captionEnabled[Assistant.DetachQueue(33004)] = 164;
			captionEnabled[Assistant.DetachQueue(32429)] = 165;
			captionEnabled[Assistant.DetachQueue(33028)] = 166;
			captionEnabled[Assistant.DetachQueue(33100)] = 167;
			captionEnabled[Assistant.DetachQueue(33045)] = 168;
			captionEnabled[Assistant.DetachQueue(33058)] = 169;
			captionEnabled[Assistant.DetachQueue(33081)] = 170;
			captionEnabled[Assistant.DetachQueue(33168)] = 171;
			captionEnabled[Assistant.DetachQueue(33113)] = 172;
			captionEnabled[Assistant.DetachQueue(33126)] = 173;
			captionEnabled[Assistant.DetachQueue(33149)] = 174;
			captionEnabled[Assistant.DetachQueue(32655)] = 175;
			captionEnabled[Assistant.DetachQueue(33181)] = 176;
			captionEnabled[Assistant.DetachQueue(33249)] = 177;
			captionEnabled[Assistant.DetachQueue(33194)] = 178;
			captionEnabled[Assistant.DetachQueue(33207)] = 179;
			captionEnabled[Assistant.DetachQueue(33262)] = 180;
			captionEnabled[Assistant.DetachQueue(33230)] = 181;
			captionEnabled[Assistant.DetachQueue(32873)] = 182;
			captionEnabled[Assistant.DetachQueue(32470)] = 183;
			captionEnabled[Assistant.DetachQueue(33343)] = 184;
			captionEnabled[Assistant.DetachQueue(33288)] = 185;
			captionEnabled[Assistant.DetachQueue(33301)] = 186;
			captionEnabled[Assistant.DetachQueue(33324)] = 187;
			captionEnabled[Assistant.DetachQueue(33356)] = 188;
			captionEnabled[Assistant.DetachQueue(32696)] = 189;
			captionEnabled[Assistant.DetachQueue(32566)] = 190;
			captionEnabled[Assistant.DetachQueue(33456)] = 191;
			captionEnabled[Assistant.DetachQueue(33401)] = 192;
			captionEnabled[Assistant.DetachQueue(33414)] = 193;
			captionEnabled[Assistant.DetachQueue(33480)] = 194;
			captionEnabled[Assistant.DetachQueue(33437)] = 195;
			captionEnabled[Assistant.DetachQueue(33469)] = 196;
			captionEnabled[Assistant.DetachQueue(32513)] = 197;
			captionEnabled[Assistant.DetachQueue(33493)] = 198;
			captionEnabled[Assistant.DetachQueue(33565)] = 199;
			captionEnabled[Assistant.DetachQueue(33510)] = 200;
			captionEnabled[Assistant.DetachQueue(33523)] = 201;
			captionEnabled[Assistant.DetachQueue(33546)] = 202;
			captionEnabled[Assistant.DetachQueue(33633)] = 203;
			captionEnabled[Assistant.DetachQueue(33578)] = 204;
			captionEnabled[Assistant.DetachQueue(33591)] = 205;
			captionEnabled[Assistant.DetachQueue(33614)] = 206;
			captionEnabled[Assistant.DetachQueue(32866)] = 207;
			captionEnabled[Assistant.DetachQueue(33646)] = 208;
			captionEnabled[Assistant.DetachQueue(33714)] = 209;
			captionEnabled[Assistant.DetachQueue(33659)] = 210;
			captionEnabled[Assistant.DetachQueue(33672)] = 211;
			captionEnabled[Assistant.DetachQueue(33727)] = 212;
			captionEnabled[Assistant.DetachQueue(33695)] = 213;
			captionEnabled[Assistant.DetachQueue(32728)] = 214;
			captionEnabled[Assistant.DetachQueue(32548)] = 215;
			captionEnabled[Assistant.DetachQueue(33808)] = 216;
			captionEnabled[Assistant.DetachQueue(33753)] = 217;
			captionEnabled[Assistant.DetachQueue(33766)] = 218;
			captionEnabled[Assistant.DetachQueue(33789)] = 219;
			captionEnabled[Assistant.DetachQueue(33821)] = 220;
			captionEnabled[Assistant.DetachQueue(32773)] = 221;
			captionEnabled[Assistant.DetachQueue(33834)] = 222;
			// The highest index is 223, so any array indexed through this dictionary must have at
			// least 224 entries.
			captionEnabled[Assistant.DetachQueue(32855)] = 223;
		}

		#endregion
	}
}
