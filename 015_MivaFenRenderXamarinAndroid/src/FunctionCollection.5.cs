/*
 * Resolves a font name to a matching pair of lookup tables and uses that pair to answer per-code
 * questions for single-byte text. A name is first normalized by GenerateComponent against the
 * alias rows in cancelHeader. The resulting canonical name picks a name-to-index dictionary plus
 * arrays indexed by that dictionary's values. ChangeBuilder stores the chosen dictionary and
 * byte-array table in the instance fields parentId and handlerCount, which FindPane later reads
 * through the code-to-name array sessionMap, so ChangeBuilder has to run before FindPane.
 * ProcessDialog makes the same choice statically and returns a flat table of code, code, value
 * triples. SplitPartition fills pathInitialized, one of the dictionaries that both choices can
 * select.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class FunctionCollection: XmlFileSerializer
	{
		/// <summary>
		/// Fills the static pathInitialized dictionary, which maps each name to a position in the
		/// arrays paired with it: activeWindow in ChangeBuilder and urlDisposed in ProcessDialog.
		/// It must have run before either method selects that pair. A new dictionary replaces any
		/// earlier one, so running it again rebuilds the contents from scratch.
		/// </summary>
		private static void SplitPartition() {
			pathInitialized = new Dictionary<string, int>();
			// Keys come from ConfigSerializer.FormatMethod, and values count up from 0 in line
			// order. Each value is the position of that name's entry in the paired arrays.
			pathInitialized[ConfigSerializer.FormatMethod(30788)] = 0;
			pathInitialized[ConfigSerializer.FormatMethod(30799)] = 1;
			pathInitialized[ConfigSerializer.FormatMethod(30812)] = 2;
			pathInitialized[ConfigSerializer.FormatMethod(30829)] = 3;
			pathInitialized[ConfigSerializer.FormatMethod(30850)] = 4;
			pathInitialized[ConfigSerializer.FormatMethod(30863)] = 5;
			pathInitialized[ConfigSerializer.FormatMethod(30878)] = 6;
			pathInitialized[ConfigSerializer.FormatMethod(31673)] = 7;
			pathInitialized[ConfigSerializer.FormatMethod(30918)] = 8;
			pathInitialized[ConfigSerializer.FormatMethod(30937)] = 9;
			pathInitialized[ConfigSerializer.FormatMethod(30958)] = 10;
			pathInitialized[ConfigSerializer.FormatMethod(30975)] = 11;
			pathInitialized[ConfigSerializer.FormatMethod(30984)] = 12;
			pathInitialized[ConfigSerializer.FormatMethod(30995)] = 13;
			pathInitialized[ConfigSerializer.FormatMethod(31008)] = 14;
			pathInitialized[ConfigSerializer.FormatMethod(31021)] = 15;
			pathInitialized[ConfigSerializer.FormatMethod(31032)] = 16;
			pathInitialized[ConfigSerializer.FormatMethod(31041)] = 17;
			pathInitialized[ConfigSerializer.FormatMethod(31048)] = 18;
			pathInitialized[ConfigSerializer.FormatMethod(31055)] = 19;
			pathInitialized[ConfigSerializer.FormatMethod(31066)] = 20;
			pathInitialized[ConfigSerializer.FormatMethod(31075)] = 21;
			pathInitialized[ConfigSerializer.FormatMethod(31084)] = 22;
			pathInitialized[ConfigSerializer.FormatMethod(31091)] = 23;
			pathInitialized[ConfigSerializer.FormatMethod(31102)] = 24;
			pathInitialized[ConfigSerializer.FormatMethod(31113)] = 25;
			pathInitialized[ConfigSerializer.FormatMethod(31122)] = 26;
			pathInitialized[ConfigSerializer.FormatMethod(31133)] = 27;
			pathInitialized[ConfigSerializer.FormatMethod(31152)] = 28;
			pathInitialized[ConfigSerializer.FormatMethod(31161)] = 29;
			pathInitialized[ConfigSerializer.FormatMethod(31172)] = 30;
			pathInitialized[ConfigSerializer.FormatMethod(31187)] = 31;
			pathInitialized[ConfigSerializer.FormatMethod(31204)] = 32;
			pathInitialized[ConfigSerializer.FormatMethod(31209)] = 33;
			pathInitialized[ConfigSerializer.FormatMethod(31212)] = 34;
			pathInitialized[ConfigSerializer.FormatMethod(31215)] = 35;
			pathInitialized[ConfigSerializer.FormatMethod(31218)] = 36;
			pathInitialized[ConfigSerializer.FormatMethod(31221)] = 37;
			pathInitialized[ConfigSerializer.FormatMethod(31224)] = 38;
			pathInitialized[ConfigSerializer.FormatMethod(31227)] = 39;
			pathInitialized[ConfigSerializer.FormatMethod(166)] = 40;
			pathInitialized[ConfigSerializer.FormatMethod(31230)] = 41;
			pathInitialized[ConfigSerializer.FormatMethod(31233)] = 42;
			pathInitialized[ConfigSerializer.FormatMethod(31236)] = 43;
			pathInitialized[ConfigSerializer.FormatMethod(31239)] = 44;
			pathInitialized[ConfigSerializer.FormatMethod(31242)] = 45;
			pathInitialized[ConfigSerializer.FormatMethod(31245)] = 46;
			pathInitialized[ConfigSerializer.FormatMethod(31248)] = 47;
			pathInitialized[ConfigSerializer.FormatMethod(31251)] = 48;
			pathInitialized[ConfigSerializer.FormatMethod(31254)] = 49;
			pathInitialized[ConfigSerializer.FormatMethod(31257)] = 50;
			pathInitialized[ConfigSerializer.FormatMethod(31260)] = 51;
			pathInitialized[ConfigSerializer.FormatMethod(31263)] = 52;
			pathInitialized[ConfigSerializer.FormatMethod(31266)] = 53;
			pathInitialized[ConfigSerializer.FormatMethod(163)] = 54;
			pathInitialized[ConfigSerializer.FormatMethod(31269)] = 55;
			pathInitialized[ConfigSerializer.FormatMethod(31272)] = 56;
			pathInitialized[ConfigSerializer.FormatMethod(31275)] = 57;
			pathInitialized[ConfigSerializer.FormatMethod(31278)] = 58;
			pathInitialized[ConfigSerializer.FormatMethod(31281)] = 59;
			pathInitialized[ConfigSerializer.FormatMethod(31304)] = 60;
			pathInitialized[ConfigSerializer.FormatMethod(31323)] = 61;
			pathInitialized[ConfigSerializer.FormatMethod(31348)] = 62;
			pathInitialized[ConfigSerializer.FormatMethod(31371)] = 63;
			pathInitialized[ConfigSerializer.FormatMethod(32095)] = 64;
			pathInitialized[ConfigSerializer.FormatMethod(31411)] = 65;
			pathInitialized[ConfigSerializer.FormatMethod(31414)] = 66;
			pathInitialized[ConfigSerializer.FormatMethod(31417)] = 67;
			pathInitialized[ConfigSerializer.FormatMethod(31420)] = 68;
			pathInitialized[ConfigSerializer.FormatMethod(31423)] = 69;
			pathInitialized[ConfigSerializer.FormatMethod(31426)] = 70;
			pathInitialized[ConfigSerializer.FormatMethod(31429)] = 71;
			pathInitialized[ConfigSerializer.FormatMethod(31432)] = 72;
			pathInitialized[ConfigSerializer.FormatMethod(31435)] = 73;
			pathInitialized[ConfigSerializer.FormatMethod(31438)] = 74;
			pathInitialized[ConfigSerializer.FormatMethod(31441)] = 75;
			pathInitialized[ConfigSerializer.FormatMethod(31444)] = 76;
			pathInitialized[ConfigSerializer.FormatMethod(31447)] = 77;
			pathInitialized[ConfigSerializer.FormatMethod(31450)] = 78;
			pathInitialized[ConfigSerializer.FormatMethod(31453)] = 79;
			pathInitialized[ConfigSerializer.FormatMethod(31456)] = 80;
			pathInitialized[ConfigSerializer.FormatMethod(31459)] = 81;
			pathInitialized[ConfigSerializer.FormatMethod(31462)] = 82;
			pathInitialized[ConfigSerializer.FormatMethod(31465)] = 83;
			pathInitialized[ConfigSerializer.FormatMethod(31468)] = 84;
			pathInitialized[ConfigSerializer.FormatMethod(31471)] = 85;
			pathInitialized[ConfigSerializer.FormatMethod(31474)] = 86;
			pathInitialized[ConfigSerializer.FormatMethod(31477)] = 87;
			pathInitialized[ConfigSerializer.FormatMethod(31480)] = 88;
			pathInitialized[ConfigSerializer.FormatMethod(31483)] = 89;
			pathInitialized[ConfigSerializer.FormatMethod(31486)] = 90;
			pathInitialized[ConfigSerializer.FormatMethod(31489)] = 91;
			pathInitialized[ConfigSerializer.FormatMethod(31508)] = 92;
			pathInitialized[ConfigSerializer.FormatMethod(31515)] = 93;
			pathInitialized[ConfigSerializer.FormatMethod(31536)] = 94;
			// The dictionary indexer overwrites an existing key rather than throwing. So when
			// FormatMethod yields an equal string for a repeated number, the key keeps the value
			// from its last line. For example, 31907 is set here to 95 and again on later lines
			// down to 125, so it ends at 125; 30995 ends at 140 rather than 13.
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 95;
			pathInitialized[ConfigSerializer.FormatMethod(37881)] = 96;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 97;
			pathInitialized[ConfigSerializer.FormatMethod(31920)] = 98;
			pathInitialized[ConfigSerializer.FormatMethod(31628)] = 99;
			pathInitialized[ConfigSerializer.FormatMethod(31949)] = 100;
			pathInitialized[ConfigSerializer.FormatMethod(32030)] = 101;
			pathInitialized[ConfigSerializer.FormatMethod(31827)] = 102;
			pathInitialized[ConfigSerializer.FormatMethod(31840)] = 103;
			pathInitialized[ConfigSerializer.FormatMethod(32117)] = 104;
			pathInitialized[ConfigSerializer.FormatMethod(32047)] = 105;
			pathInitialized[ConfigSerializer.FormatMethod(33141)] = 106;
			pathInitialized[ConfigSerializer.FormatMethod(31748)] = 107;
			pathInitialized[ConfigSerializer.FormatMethod(32349)] = 108;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 109;
			pathInitialized[ConfigSerializer.FormatMethod(33254)] = 110;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 111;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 112;
			pathInitialized[ConfigSerializer.FormatMethod(31392)] = 113;
			pathInitialized[ConfigSerializer.FormatMethod(30897)] = 114;
			pathInitialized[ConfigSerializer.FormatMethod(31696)] = 115;
			pathInitialized[ConfigSerializer.FormatMethod(31974)] = 116;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 117;
			pathInitialized[ConfigSerializer.FormatMethod(31814)] = 118;
			pathInitialized[ConfigSerializer.FormatMethod(32282)] = 119;
			pathInitialized[ConfigSerializer.FormatMethod(32138)] = 120;
			pathInitialized[ConfigSerializer.FormatMethod(32502)] = 121;
			pathInitialized[ConfigSerializer.FormatMethod(33606)] = 122;
			pathInitialized[ConfigSerializer.FormatMethod(31775)] = 123;
			pathInitialized[ConfigSerializer.FormatMethod(32427)] = 124;
			pathInitialized[ConfigSerializer.FormatMethod(31907)] = 125;
			pathInitialized[ConfigSerializer.FormatMethod(33719)] = 126;
			pathInitialized[ConfigSerializer.FormatMethod(33235)] = 127;
			pathInitialized[ConfigSerializer.FormatMethod(31557)] = 128;
			pathInitialized[ConfigSerializer.FormatMethod(31578)] = 129;
			pathInitialized[ConfigSerializer.FormatMethod(31587)] = 130;
			pathInitialized[ConfigSerializer.FormatMethod(31656)] = 131;
			pathInitialized[ConfigSerializer.FormatMethod(31621)] = 132;
			pathInitialized[ConfigSerializer.FormatMethod(32607)] = 133;
			pathInitialized[ConfigSerializer.FormatMethod(31641)] = 134;
			pathInitialized[ConfigSerializer.FormatMethod(32192)] = 135;
			pathInitialized[ConfigSerializer.FormatMethod(32783)] = 136;
			pathInitialized[ConfigSerializer.FormatMethod(32300)] = 137;
			pathInitialized[ConfigSerializer.FormatMethod(31721)] = 138;
			pathInitialized[ConfigSerializer.FormatMethod(32476)] = 139;
			pathInitialized[ConfigSerializer.FormatMethod(30995)] = 140;
			pathInitialized[ConfigSerializer.FormatMethod(32700)] = 141;
			pathInitialized[ConfigSerializer.FormatMethod(32149)] = 142;
			pathInitialized[ConfigSerializer.FormatMethod(32626)] = 143;
			pathInitialized[ConfigSerializer.FormatMethod(32543)] = 144;
			pathInitialized[ConfigSerializer.FormatMethod(32677)] = 145;
			pathInitialized[ConfigSerializer.FormatMethod(32756)] = 146;
			pathInitialized[ConfigSerializer.FormatMethod(32106)] = 147;
			pathInitialized[ConfigSerializer.FormatMethod(32497)] = 148;
			pathInitialized[ConfigSerializer.FormatMethod(31888)] = 149;
			pathInitialized[ConfigSerializer.FormatMethod(31859)] = 150;
			pathInitialized[ConfigSerializer.FormatMethod(32218)] = 151;
			pathInitialized[ConfigSerializer.FormatMethod(32453)] = 152;
			pathInitialized[ConfigSerializer.FormatMethod(32354)] = 153;
			pathInitialized[ConfigSerializer.FormatMethod(32001)] = 154;
			pathInitialized[ConfigSerializer.FormatMethod(32573)] = 155;
			pathInitialized[ConfigSerializer.FormatMethod(32528)] = 156;
			pathInitialized[ConfigSerializer.FormatMethod(32650)] = 157;
			pathInitialized[ConfigSerializer.FormatMethod(32070)] = 158;
			pathInitialized[ConfigSerializer.FormatMethod(32857)] = 159;
			pathInitialized[ConfigSerializer.FormatMethod(32802)] = 160;
			pathInitialized[ConfigSerializer.FormatMethod(32815)] = 161;
			pathInitialized[ConfigSerializer.FormatMethod(32881)] = 162;
			pathInitialized[ConfigSerializer.FormatMethod(32838)] = 163;
			pathInitialized[ConfigSerializer.FormatMethod(32870)] = 164;
			pathInitialized[ConfigSerializer.FormatMethod(32295)] = 165;
			pathInitialized[ConfigSerializer.FormatMethod(32894)] = 166;
			pathInitialized[ConfigSerializer.FormatMethod(32966)] = 167;
			pathInitialized[ConfigSerializer.FormatMethod(32911)] = 168;
			pathInitialized[ConfigSerializer.FormatMethod(32924)] = 169;
			pathInitialized[ConfigSerializer.FormatMethod(32947)] = 170;
			pathInitialized[ConfigSerializer.FormatMethod(33034)] = 171;
			pathInitialized[ConfigSerializer.FormatMethod(32979)] = 172;
			pathInitialized[ConfigSerializer.FormatMethod(32992)] = 173;
			pathInitialized[ConfigSerializer.FormatMethod(33015)] = 174;
			pathInitialized[ConfigSerializer.FormatMethod(32521)] = 175;
			pathInitialized[ConfigSerializer.FormatMethod(33047)] = 176;
			pathInitialized[ConfigSerializer.FormatMethod(33115)] = 177;
			pathInitialized[ConfigSerializer.FormatMethod(33060)] = 178;
			pathInitialized[ConfigSerializer.FormatMethod(33073)] = 179;
			pathInitialized[ConfigSerializer.FormatMethod(33128)] = 180;
			pathInitialized[ConfigSerializer.FormatMethod(33096)] = 181;
			pathInitialized[ConfigSerializer.FormatMethod(32739)] = 182;
			pathInitialized[ConfigSerializer.FormatMethod(32336)] = 183;
			pathInitialized[ConfigSerializer.FormatMethod(33209)] = 184;
			pathInitialized[ConfigSerializer.FormatMethod(33154)] = 185;
			pathInitialized[ConfigSerializer.FormatMethod(33167)] = 186;
			pathInitialized[ConfigSerializer.FormatMethod(33190)] = 187;
			pathInitialized[ConfigSerializer.FormatMethod(33222)] = 188;
			pathInitialized[ConfigSerializer.FormatMethod(32562)] = 189;
			pathInitialized[ConfigSerializer.FormatMethod(32432)] = 190;
			pathInitialized[ConfigSerializer.FormatMethod(33322)] = 191;
			pathInitialized[ConfigSerializer.FormatMethod(33267)] = 192;
			pathInitialized[ConfigSerializer.FormatMethod(33280)] = 193;
			pathInitialized[ConfigSerializer.FormatMethod(33346)] = 194;
			pathInitialized[ConfigSerializer.FormatMethod(33303)] = 195;
			pathInitialized[ConfigSerializer.FormatMethod(33335)] = 196;
			pathInitialized[ConfigSerializer.FormatMethod(32379)] = 197;
			pathInitialized[ConfigSerializer.FormatMethod(33359)] = 198;
			pathInitialized[ConfigSerializer.FormatMethod(33431)] = 199;
			pathInitialized[ConfigSerializer.FormatMethod(33376)] = 200;
			pathInitialized[ConfigSerializer.FormatMethod(33389)] = 201;
			pathInitialized[ConfigSerializer.FormatMethod(33412)] = 202;
			pathInitialized[ConfigSerializer.FormatMethod(33499)] = 203;
			pathInitialized[ConfigSerializer.FormatMethod(33444)] = 204;
			pathInitialized[ConfigSerializer.FormatMethod(33457)] = 205;
			pathInitialized[ConfigSerializer.FormatMethod(33480)] = 206;
			pathInitialized[ConfigSerializer.FormatMethod(32732)] = 207;
			pathInitialized[ConfigSerializer.FormatMethod(33512)] = 208;
			pathInitialized[ConfigSerializer.FormatMethod(33580)] = 209;
			pathInitialized[ConfigSerializer.FormatMethod(33525)] = 210;
			pathInitialized[ConfigSerializer.FormatMethod(33538)] = 211;
			pathInitialized[ConfigSerializer.FormatMethod(33593)] = 212;
			pathInitialized[ConfigSerializer.FormatMethod(33561)] = 213;
			pathInitialized[ConfigSerializer.FormatMethod(32594)] = 214;
			pathInitialized[ConfigSerializer.FormatMethod(32414)] = 215;
			pathInitialized[ConfigSerializer.FormatMethod(33674)] = 216;
			pathInitialized[ConfigSerializer.FormatMethod(33619)] = 217;
			pathInitialized[ConfigSerializer.FormatMethod(33632)] = 218;
			pathInitialized[ConfigSerializer.FormatMethod(33655)] = 219;
			pathInitialized[ConfigSerializer.FormatMethod(33687)] = 220;
			pathInitialized[ConfigSerializer.FormatMethod(32639)] = 221;
			pathInitialized[ConfigSerializer.FormatMethod(33700)] = 222;
		}
		/// <summary>
		/// Returns the encoding-record array that ChangeBuilder builds. It is the array itself, not
		/// a copy, so changes made through it are seen by this object too.
		/// </summary>
		internal override OtfEncodingRecordTable[] CopyClient
		{
			get
			{
				return this.uriCollection;
			}
		}
		/// <summary>
		/// Selects the lookup tables for a font name and resets the encoding records. The first
		/// character of the name is dropped before GenerateComponent normalizes the rest, so a null
		/// or empty name throws from Substring. A canonical name that matches none of the branches
		/// leaves parentId and handlerCount as they were.
		/// </summary>
		internal void ChangeBuilder(string handlerDisposed) {
			handlerDisposed = GenerateComponent(handlerDisposed.Substring(1));
			// Each branch pairs a name-to-index dictionary (parentId) with a table of byte arrays
			// in the same index order (handlerCount). FindPane reads them together, so any edit to
			// a branch must keep both values taken from the same pair.
			if (handlerDisposed == ConfigSerializer.FormatMethod(42207))
			{
				parentId = lastData;
				handlerCount = categoryID;
			}
			else
			{
				if (handlerDisposed == ConfigSerializer.FormatMethod(42226))
				{
					parentId = managerID;
					handlerCount = parentFont;
				}
				else
				{
					if (handlerDisposed == ConfigSerializer.FormatMethod(42255))
					{
						parentId = dataMap;
						handlerCount = urlInstance;
					}
					else
					{
						if (handlerDisposed == ConfigSerializer.FormatMethod(42298))
						{
							parentId = childUserData;
							handlerCount = handlerMap;
						}
						else
						{
							if (handlerDisposed == ConfigSerializer.FormatMethod(42333))
							{
								parentId = timerHandle;
								handlerCount = lockList;
							}
							else
							{
								if (handlerDisposed == ConfigSerializer.FormatMethod(42348))
								{
									parentId = syncObjectID;
									handlerCount = childGenerator;
								}
								else
								{
									if (handlerDisposed == ConfigSerializer.FormatMethod(42373))
									{
										parentId = currentFilter;
										handlerCount = nextName;
									}
									else
									{
										if (handlerDisposed == ConfigSerializer.FormatMethod(42412))
										{
											parentId = pathInitialized;
											handlerCount = activeWindow;
										}
										else
										{
											if (handlerDisposed == ConfigSerializer.FormatMethod(42443))
											{
												parentId = reasonHandle;
												handlerCount = childKeywords;
											}
											else
											{
												if (handlerDisposed == ConfigSerializer.FormatMethod(42466))
												{
													parentId = nodeEnabled;
													handlerCount = lastLock;
												}
												else
												{
													if (handlerDisposed == ConfigSerializer.FormatMethod(42487))
													{
														parentId = namesSet;
														handlerCount = lastMessage;
													}
													else
													{
														if (handlerDisposed == ConfigSerializer.FormatMethod(42520))
														{
															parentId = nameDisposed;
															handlerCount = lastVariable;
														}
														else
														{
															// The last two names also set SortOptions to 4 and
															// ShowAspect to the canonical name itself. The other
															// branches leave both fields untouched.
															if (handlerDisposed == ConfigSerializer.FormatMethod(41968))
															{
																parentId = previousName;
																handlerCount = colorDisposed;
																this.SortOptions = 4;
																this.ShowAspect = ConfigSerializer.FormatMethod(41968);
															}
															else
															{
																if (handlerDisposed == ConfigSerializer.FormatMethod(41981))
																{
																	parentId = fontMap;
																	handlerCount = generatorAvailable;
																	this.SortOptions = 4;
																	this.ShowAspect = ConfigSerializer.FormatMethod(41981);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// These steps run after the branch chain whatever name was given, so every call
			// replaces the earlier box and encoding records, even when no branch matched.
			this.dataHandle = new BoundingBox(0, 0, 1, 1);
			// A single encoding record is built and stored both in uriCollection, which CopyClient
			// returns, and in lastUserData, so both refer to the same object.
			uriCollection = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable newRecord = new OtfEncodingRecordTable();
			// In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode BMP
			// pairing, which agrees with the Unicode encoding set two lines below.
			newRecord.PlatformID = 3;
			newRecord.EncodingID = 1;
			newRecord.Encoding = PdfFontEncoding.Unicode;
			uriCollection[0] = newRecord;
			lastUserData = newRecord;
		}
		/// <summary>
		/// Converts a Unicode code point to the single-byte code used for it. Five punctuation code
		/// points are changed, and every other value is returned as given.
		/// </summary>
		internal override int UpdateImage(int handlerDisposed) {
			switch(handlerDisposed) {
				// U+2013 (en dash) becomes 0x96, and the curly quotes U+2018, U+2019, U+201C and
				// U+201D become 0x91 to 0x94, their places in the Windows-1252 code page. For
				// example, 0x201C, a left double quote, returns 0x93.
				case 0x2013:
					handlerDisposed = 0x96;
					break;
				case 0x2018:
					handlerDisposed = 0x91;
					break;
				case 0x2019:
					handlerDisposed = 0x92;
					break;
				case 0x201c:
					handlerDisposed = 0x93;
					break;
				case 0x201d:
					handlerDisposed = 0x94;
					break;
			}

			return handlerDisposed;
		}
		/// <summary>
		/// Builds a glyph for a code by creating a new BuilderDictionary over this collection and
		/// handing it the code and path. No builder is kept between calls.
		/// </summary>
		protected override GlyphDefinition UncheckToolbox(int handlerDisposed, double logID, ExtensibleGraphicPath variable) {
			BuilderDictionary builder = new BuilderDictionary(this);
			GlyphDefinition glyph = builder.FormatMethod(handlerDisposed, variable);
			return glyph;
		}
		/// <summary>
		/// Returns the byte data stored for a single-byte code. It goes from code to name through
		/// sessionMap, from name to index through parentId, and then reads handlerCount at that
		/// index. ChangeBuilder must have chosen parentId and handlerCount beforehand.
		/// </summary>
		internal byte[] FindPane(int handlerDisposed) {
			byte[] glyphData = null;
			// Codes of 256 or more return null without touching sessionMap. A negative code passes
			// this test and makes the sessionMap access throw.
			if (handlerDisposed < 256)
			{
				string glyphName = null;
				glyphName = sessionMap[handlerDisposed];
				// A code with no name, or a name absent from parentId, also yields null, so the
				// caller cannot tell these misses apart.
				if (glyphName!=null)
				{
					int index = 0;
					// For example, if sessionMap[65] holds a name that parentId maps to 7, the
					// result is handlerCount[7].
					if (parentId.TryGetValue(glyphName, out index))
					{
						glyphData = handlerCount[index];
					}
				}
			}

			return glyphData;
		}
		/// <summary>
		/// Reverses the sessionMap lookup. It scans codes from 0 upward and returns the first whose
		/// name equals the given string, using ordinal, case-sensitive equality. A name that is not
		/// found returns 0, the same result as a match at code 0, and a duplicated name resolves to
		/// its lowest code.
		/// </summary>
		internal override int HideCondition(string handlerDisposed) {
			int code = 0;
			for (int i = 0; i < this.sessionMap.Length; i++)
			{
				if (sessionMap[i] == handlerDisposed)
				{
					code = i;
					break;
				}
			}

			return code;
		}
		/// <summary>
		/// Builds a 768-entry table of triples for codes 0 to 255 from the names in logID, using
		/// the value array and dictionary chosen for the font name. Unlike ChangeBuilder, a name
		/// that matches no branch keeps the initial pair (nextVersion with lastData), which is the
		/// same pair as the first branch. No instance state is touched.
		/// </summary>
		static internal int[] ProcessDialog(string handlerDisposed, string[] logID) {
			int[] searchResults = nextVersion;
			int[] searchResultIndices = null;
			Dictionary<string, int> dictionaryIndices = lastData;
			// As in ChangeBuilder, the first character is dropped before normalizing, so the name
			// must have at least one character.
			handlerDisposed = GenerateComponent(handlerDisposed.Substring(1));
			if (handlerDisposed == ConfigSerializer.FormatMethod(42207))
			{
				searchResults = nextVersion;
				dictionaryIndices = lastData;
			}
			else
			{
				if (handlerDisposed == ConfigSerializer.FormatMethod(42226))
				{
					searchResults = cancelCollection;
					dictionaryIndices = managerID;
				}
				else
				{
					if (handlerDisposed == ConfigSerializer.FormatMethod(42255))
					{
						searchResults = activeNames;
						dictionaryIndices = dataMap;
					}
					else
					{
						if (handlerDisposed == ConfigSerializer.FormatMethod(42298))
						{
							searchResults = variableInstance;
							dictionaryIndices = childUserData;
						}
						else
						{
							if (handlerDisposed == ConfigSerializer.FormatMethod(42333))
							{
								searchResults = windowHeader;
								dictionaryIndices = timerHandle;
							}
							else
							{
								if (handlerDisposed == ConfigSerializer.FormatMethod(42348))
								{
									searchResults = keywordsMap;
									dictionaryIndices = syncObjectID;
								}
								else
								{
									if (handlerDisposed == ConfigSerializer.FormatMethod(42373))
									{
										searchResults = nodeCache;
										dictionaryIndices = currentFilter;
									}
									else
									{
										if (handlerDisposed == ConfigSerializer.FormatMethod(42412))
										{
											searchResults = urlDisposed;
											dictionaryIndices = pathInitialized;
										}
										else
										{
											if (handlerDisposed == ConfigSerializer.FormatMethod(42443))
											{
												searchResults = windowMap;
												dictionaryIndices = reasonHandle;
											}
											else
											{
												if (handlerDisposed == ConfigSerializer.FormatMethod(42466))
												{
													searchResults = addressCollection;
													dictionaryIndices = nodeEnabled;
												}
												else
												{
													if (handlerDisposed == ConfigSerializer.FormatMethod(42487))
													{
														searchResults = valuesID;
														dictionaryIndices = namesSet;
													}
													else
													{
														if (handlerDisposed == ConfigSerializer.FormatMethod(42520))
														{
															searchResults = colorCollection;
															dictionaryIndices = nameDisposed;
														}
														else
														{
															if (handlerDisposed == ConfigSerializer.FormatMethod(41968))
															{
																searchResults = containerID;
																dictionaryIndices = previousName;
															}
															else
															{
																if (handlerDisposed == ConfigSerializer.FormatMethod(41981))
																{
																	searchResults = parentOptions;
																	dictionaryIndices = fontMap;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			double characterCode = 0.0;
			// If the chosen value array is null, the method returns null instead of a table.
			if (searchResults != null)
			{
				// The table holds three ints for each of 256 codes, 768 entries in all.
				searchResultIndices = new int[256 * 3];
				for (int i = 0; i < 256; i++) {
					characterCode = 0.0;
					// logID is read at indices 0 to 255, so it needs at least 256 entries. A null
					// entry, or a name missing from the dictionary, gives the value 0.
					string glyphName = logID[i];
					if (glyphName != null)
					{
						int index = 0;
						if (dictionaryIndices.TryGetValue(glyphName, out index))
						{
							characterCode = searchResults[index];
						}
					}

					// Each code produces three consecutive entries: the code twice, then its
					// value. For example, if logID[65] names an entry mapped to index 5 and
					// searchResults[5] is 722, entries 195, 196 and 197 hold 65, 65 and 722.
					searchResultIndices[3 * i] = i;
					searchResultIndices[3 * i + 1] = i;
					searchResultIndices[3 * i + 2] = (int)characterCode;
				}
			}

			return searchResultIndices;
		}
		/// <summary>
		/// Reports whether a name appears anywhere in the alias rows of cancelHeader. Unlike the
		/// callers of GenerateComponent, this strips the FormatMethod(1) prefix only when it is
		/// present. Every occurrence of the FormatMethod(42545) string is then deleted before the
		/// search.
		/// </summary>
		static internal bool FreeRegistry(string handlerDisposed) {
			if (handlerDisposed.StartsWith(ConfigSerializer.FormatMethod(1))) {
				handlerDisposed = handlerDisposed.Substring(1);
			}
			handlerDisposed = handlerDisposed.Replace(ConfigSerializer.FormatMethod(42545),"");
			for (int i = 0; i < cancelHeader.Length; i++) {
				// Array.IndexOf compares with default string equality, so the match is exact and
				// case-sensitive. The first row that contains the name ends the scan with true.
				if (System.Array.IndexOf(cancelHeader[i], handlerDisposed)!=-1) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Maps a name to its canonical form. After deleting the FormatMethod(42545) string, it
		/// finds the first cancelHeader row that contains the name and returns that row's element
		/// 0. A name found in no row returns FormatMethod(42207), the key of the first branch in
		/// ChangeBuilder and ProcessDialog, so unknown names fall back to that pair.
		/// </summary>
		static internal string GenerateComponent(string handlerDisposed) {
			// This initial value is replaced on both paths below, so the result is either a row's
			// first element or the default name.
			string encodingName = handlerDisposed;
			handlerDisposed = handlerDisposed.Replace(ConfigSerializer.FormatMethod(42545),"");
			bool found=false;
			for (int i = 0; i < cancelHeader.Length; i++) {
				if (System.Array.IndexOf(cancelHeader[i], handlerDisposed)!=-1) {
					// A name matching any entry of a row maps to that row's first entry. A name
					// equal to element 0 maps to itself.
					encodingName = cancelHeader[i][0];
					found = true;
					break;
				}
			}
			if (!found)
			{
				encodingName = ConfigSerializer.FormatMethod(42207);
			}

			return encodingName;
		}
	}
}
