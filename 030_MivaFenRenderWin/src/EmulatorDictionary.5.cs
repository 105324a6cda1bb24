/*
 * Resolves names to per-font lookup tables, builds a single Windows-platform encoding record, and
 * produces byte arrays and width triples for character codes 0 to 255. ShowRegistry and
 * DisableImage both pass an incoming name through EditDialog, which turns any alias listed in
 * propStoreSet into the first entry of its group. They then use that canonical name to pick a
 * pair: a name-to-index dictionary plus a data table, or a width array. TestActivity,
 * AttachDirectory and DisableImage map a code to a name through a 256-slot name list, then from
 * that name to an index into the chosen table. ShowTreeNode fills one of those dictionaries,
 * parentQuery, which ShowRegistry and DisableImage select for one canonical name.
 */
using System.Collections.Generic;
using System;
using System.Resources;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal partial class EmulatorDictionary : StubResolver
	{
		/// <summary>
		/// Builds a fresh parentQuery dictionary on every call, replacing any earlier one, so
		/// references taken before the call still point to the old map. It assigns indices 0 to 222
		/// in the order written. Because the indexer overwrites, any key that ConnectConfig returns
		/// on two lines keeps the later index only. For example, a key first given 13 and then 140
		/// ends up as 140. Those indices are later used to read the data or width arrays that are
		/// paired with parentQuery in ShowRegistry and DisableImage.
		/// </summary>
		private static void ShowTreeNode()
		{
			parentQuery = new Dictionary<string, int>();
			parentQuery[ToolboxTable.ConnectConfig(30069)] = 0;
			parentQuery[ToolboxTable.ConnectConfig(30080)] = 1;
			parentQuery[ToolboxTable.ConnectConfig(30093)] = 2;
			parentQuery[ToolboxTable.ConnectConfig(30110)] = 3;
			parentQuery[ToolboxTable.ConnectConfig(30131)] = 4;
			parentQuery[ToolboxTable.ConnectConfig(30144)] = 5;
			parentQuery[ToolboxTable.ConnectConfig(30159)] = 6;
			parentQuery[ToolboxTable.ConnectConfig(30954)] = 7;
			parentQuery[ToolboxTable.ConnectConfig(30199)] = 8;
			parentQuery[ToolboxTable.ConnectConfig(30218)] = 9;
			parentQuery[ToolboxTable.ConnectConfig(30239)] = 10;
			parentQuery[ToolboxTable.ConnectConfig(30256)] = 11;
			parentQuery[ToolboxTable.ConnectConfig(30265)] = 12;
			parentQuery[ToolboxTable.ConnectConfig(30276)] = 13;
			parentQuery[ToolboxTable.ConnectConfig(30289)] = 14;
			parentQuery[ToolboxTable.ConnectConfig(30302)] = 15;
			parentQuery[ToolboxTable.ConnectConfig(30313)] = 16;
			parentQuery[ToolboxTable.ConnectConfig(30322)] = 17;
			parentQuery[ToolboxTable.ConnectConfig(30329)] = 18;
			parentQuery[ToolboxTable.ConnectConfig(30336)] = 19;
			parentQuery[ToolboxTable.ConnectConfig(30347)] = 20;
			parentQuery[ToolboxTable.ConnectConfig(30356)] = 21;
			parentQuery[ToolboxTable.ConnectConfig(30365)] = 22;
			parentQuery[ToolboxTable.ConnectConfig(30372)] = 23;
			parentQuery[ToolboxTable.ConnectConfig(30383)] = 24;
			parentQuery[ToolboxTable.ConnectConfig(30394)] = 25;
			parentQuery[ToolboxTable.ConnectConfig(30403)] = 26;
			parentQuery[ToolboxTable.ConnectConfig(30414)] = 27;
			parentQuery[ToolboxTable.ConnectConfig(30433)] = 28;
			parentQuery[ToolboxTable.ConnectConfig(30442)] = 29;
			parentQuery[ToolboxTable.ConnectConfig(30453)] = 30;
			parentQuery[ToolboxTable.ConnectConfig(30468)] = 31;
			parentQuery[ToolboxTable.ConnectConfig(30485)] = 32;
			parentQuery[ToolboxTable.ConnectConfig(30490)] = 33;
			parentQuery[ToolboxTable.ConnectConfig(30493)] = 34;
			parentQuery[ToolboxTable.ConnectConfig(30496)] = 35;
			parentQuery[ToolboxTable.ConnectConfig(30499)] = 36;
			parentQuery[ToolboxTable.ConnectConfig(30502)] = 37;
			parentQuery[ToolboxTable.ConnectConfig(30505)] = 38;
			parentQuery[ToolboxTable.ConnectConfig(30508)] = 39;
			parentQuery[ToolboxTable.ConnectConfig(30511)] = 40;
			parentQuery[ToolboxTable.ConnectConfig(30514)] = 41;
			parentQuery[ToolboxTable.ConnectConfig(30517)] = 42;
			parentQuery[ToolboxTable.ConnectConfig(30520)] = 43;
			parentQuery[ToolboxTable.ConnectConfig(30523)] = 44;
			parentQuery[ToolboxTable.ConnectConfig(30526)] = 45;
			parentQuery[ToolboxTable.ConnectConfig(30529)] = 46;
			parentQuery[ToolboxTable.ConnectConfig(30532)] = 47;
			parentQuery[ToolboxTable.ConnectConfig(30535)] = 48;
			parentQuery[ToolboxTable.ConnectConfig(30538)] = 49;
			parentQuery[ToolboxTable.ConnectConfig(30541)] = 50;
			parentQuery[ToolboxTable.ConnectConfig(30544)] = 51;
			parentQuery[ToolboxTable.ConnectConfig(30547)] = 52;
			parentQuery[ToolboxTable.ConnectConfig(30550)] = 53;
			parentQuery[ToolboxTable.ConnectConfig(30553)] = 54;
			parentQuery[ToolboxTable.ConnectConfig(30556)] = 55;
			parentQuery[ToolboxTable.ConnectConfig(30559)] = 56;
			parentQuery[ToolboxTable.ConnectConfig(30562)] = 57;
			parentQuery[ToolboxTable.ConnectConfig(30565)] = 58;
			parentQuery[ToolboxTable.ConnectConfig(30568)] = 59;
			parentQuery[ToolboxTable.ConnectConfig(30591)] = 60;
			parentQuery[ToolboxTable.ConnectConfig(30610)] = 61;
			parentQuery[ToolboxTable.ConnectConfig(30635)] = 62;
			parentQuery[ToolboxTable.ConnectConfig(30658)] = 63;
			parentQuery[ToolboxTable.ConnectConfig(31376)] = 64;
			parentQuery[ToolboxTable.ConnectConfig(30698)] = 65;
			parentQuery[ToolboxTable.ConnectConfig(30701)] = 66;
			parentQuery[ToolboxTable.ConnectConfig(30704)] = 67;
			parentQuery[ToolboxTable.ConnectConfig(28812)] = 68;
			parentQuery[ToolboxTable.ConnectConfig(30707)] = 69;
			parentQuery[ToolboxTable.ConnectConfig(30710)] = 70;
			parentQuery[ToolboxTable.ConnectConfig(29210)] = 71;
			parentQuery[ToolboxTable.ConnectConfig(30713)] = 72;
			parentQuery[ToolboxTable.ConnectConfig(30716)] = 73;
			parentQuery[ToolboxTable.ConnectConfig(30719)] = 74;
			parentQuery[ToolboxTable.ConnectConfig(30722)] = 75;
			parentQuery[ToolboxTable.ConnectConfig(30725)] = 76;
			parentQuery[ToolboxTable.ConnectConfig(30728)] = 77;
			parentQuery[ToolboxTable.ConnectConfig(30731)] = 78;
			parentQuery[ToolboxTable.ConnectConfig(30734)] = 79;
			parentQuery[ToolboxTable.ConnectConfig(30737)] = 80;
			parentQuery[ToolboxTable.ConnectConfig(30740)] = 81;
			parentQuery[ToolboxTable.ConnectConfig(30743)] = 82;
			parentQuery[ToolboxTable.ConnectConfig(30746)] = 83;
			parentQuery[ToolboxTable.ConnectConfig(30749)] = 84;
			parentQuery[ToolboxTable.ConnectConfig(30752)] = 85;
			parentQuery[ToolboxTable.ConnectConfig(30755)] = 86;
			parentQuery[ToolboxTable.ConnectConfig(30758)] = 87;
			parentQuery[ToolboxTable.ConnectConfig(30761)] = 88;
			parentQuery[ToolboxTable.ConnectConfig(30764)] = 89;
			parentQuery[ToolboxTable.ConnectConfig(30767)] = 90;
			parentQuery[ToolboxTable.ConnectConfig(30770)] = 91;
			parentQuery[ToolboxTable.ConnectConfig(30789)] = 92;
			parentQuery[ToolboxTable.ConnectConfig(30796)] = 93;
			parentQuery[ToolboxTable.ConnectConfig(30817)] = 94;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 95;
			parentQuery[ToolboxTable.ConnectConfig(37162)] = 96;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 97;
			parentQuery[ToolboxTable.ConnectConfig(31201)] = 98;
			parentQuery[ToolboxTable.ConnectConfig(30909)] = 99;
			parentQuery[ToolboxTable.ConnectConfig(31230)] = 100;
			parentQuery[ToolboxTable.ConnectConfig(31311)] = 101;
			parentQuery[ToolboxTable.ConnectConfig(31108)] = 102;
			parentQuery[ToolboxTable.ConnectConfig(31121)] = 103;
			parentQuery[ToolboxTable.ConnectConfig(31398)] = 104;
			parentQuery[ToolboxTable.ConnectConfig(31328)] = 105;
			parentQuery[ToolboxTable.ConnectConfig(32422)] = 106;
			parentQuery[ToolboxTable.ConnectConfig(31029)] = 107;
			parentQuery[ToolboxTable.ConnectConfig(31630)] = 108;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 109;
			parentQuery[ToolboxTable.ConnectConfig(32535)] = 110;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 111;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 112;
			parentQuery[ToolboxTable.ConnectConfig(30679)] = 113;
			parentQuery[ToolboxTable.ConnectConfig(30178)] = 114;
			parentQuery[ToolboxTable.ConnectConfig(30977)] = 115;
			parentQuery[ToolboxTable.ConnectConfig(31255)] = 116;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 117;
			parentQuery[ToolboxTable.ConnectConfig(31095)] = 118;
			parentQuery[ToolboxTable.ConnectConfig(31563)] = 119;
			parentQuery[ToolboxTable.ConnectConfig(31419)] = 120;
			parentQuery[ToolboxTable.ConnectConfig(31783)] = 121;
			parentQuery[ToolboxTable.ConnectConfig(32887)] = 122;
			parentQuery[ToolboxTable.ConnectConfig(31056)] = 123;
			parentQuery[ToolboxTable.ConnectConfig(31708)] = 124;
			parentQuery[ToolboxTable.ConnectConfig(31188)] = 125;
			parentQuery[ToolboxTable.ConnectConfig(33000)] = 126;
			parentQuery[ToolboxTable.ConnectConfig(32516)] = 127;
			parentQuery[ToolboxTable.ConnectConfig(30838)] = 128;
			parentQuery[ToolboxTable.ConnectConfig(30859)] = 129;
			parentQuery[ToolboxTable.ConnectConfig(30868)] = 130;
			parentQuery[ToolboxTable.ConnectConfig(30937)] = 131;
			parentQuery[ToolboxTable.ConnectConfig(30902)] = 132;
			parentQuery[ToolboxTable.ConnectConfig(31888)] = 133;
			parentQuery[ToolboxTable.ConnectConfig(30922)] = 134;
			parentQuery[ToolboxTable.ConnectConfig(31473)] = 135;
			parentQuery[ToolboxTable.ConnectConfig(32064)] = 136;
			parentQuery[ToolboxTable.ConnectConfig(31581)] = 137;
			parentQuery[ToolboxTable.ConnectConfig(31002)] = 138;
			parentQuery[ToolboxTable.ConnectConfig(31757)] = 139;
			parentQuery[ToolboxTable.ConnectConfig(30276)] = 140;
			parentQuery[ToolboxTable.ConnectConfig(31981)] = 141;
			parentQuery[ToolboxTable.ConnectConfig(31430)] = 142;
			parentQuery[ToolboxTable.ConnectConfig(31907)] = 143;
			parentQuery[ToolboxTable.ConnectConfig(31824)] = 144;
			parentQuery[ToolboxTable.ConnectConfig(31958)] = 145;
			parentQuery[ToolboxTable.ConnectConfig(32037)] = 146;
			parentQuery[ToolboxTable.ConnectConfig(31387)] = 147;
			parentQuery[ToolboxTable.ConnectConfig(31778)] = 148;
			parentQuery[ToolboxTable.ConnectConfig(31169)] = 149;
			parentQuery[ToolboxTable.ConnectConfig(31140)] = 150;
			parentQuery[ToolboxTable.ConnectConfig(31499)] = 151;
			parentQuery[ToolboxTable.ConnectConfig(31734)] = 152;
			parentQuery[ToolboxTable.ConnectConfig(31635)] = 153;
			parentQuery[ToolboxTable.ConnectConfig(31282)] = 154;
			parentQuery[ToolboxTable.ConnectConfig(31854)] = 155;
			parentQuery[ToolboxTable.ConnectConfig(31809)] = 156;
			parentQuery[ToolboxTable.ConnectConfig(31931)] = 157;
			parentQuery[ToolboxTable.ConnectConfig(31351)] = 158;
			parentQuery[ToolboxTable.ConnectConfig(32138)] = 159;
			parentQuery[ToolboxTable.ConnectConfig(32083)] = 160;
			parentQuery[ToolboxTable.ConnectConfig(32096)] = 161;
			parentQuery[ToolboxTable.ConnectConfig(32162)] = 162;
			parentQuery[ToolboxTable.ConnectConfig(32119)] = 163;
			parentQuery[ToolboxTable.ConnectConfig(32151)] = 164;
			parentQuery[ToolboxTable.ConnectConfig(31576)] = 165;
			parentQuery[ToolboxTable.ConnectConfig(32175)] = 166;
			parentQuery[ToolboxTable.ConnectConfig(32247)] = 167;
			parentQuery[ToolboxTable.ConnectConfig(32192)] = 168;
			parentQuery[ToolboxTable.ConnectConfig(32205)] = 169;
			parentQuery[ToolboxTable.ConnectConfig(32228)] = 170;
			parentQuery[ToolboxTable.ConnectConfig(32315)] = 171;
			parentQuery[ToolboxTable.ConnectConfig(32260)] = 172;
			parentQuery[ToolboxTable.ConnectConfig(32273)] = 173;
			parentQuery[ToolboxTable.ConnectConfig(32296)] = 174;
			parentQuery[ToolboxTable.ConnectConfig(31802)] = 175;
			parentQuery[ToolboxTable.ConnectConfig(32328)] = 176;
			parentQuery[ToolboxTable.ConnectConfig(32396)] = 177;
			parentQuery[ToolboxTable.ConnectConfig(32341)] = 178;
			parentQuery[ToolboxTable.ConnectConfig(32354)] = 179;
			parentQuery[ToolboxTable.ConnectConfig(32409)] = 180;
			parentQuery[ToolboxTable.ConnectConfig(32377)] = 181;
			parentQuery[ToolboxTable.ConnectConfig(32020)] = 182;
			parentQuery[ToolboxTable.ConnectConfig(31617)] = 183;
			parentQuery[ToolboxTable.ConnectConfig(32490)] = 184;
			parentQuery[ToolboxTable.ConnectConfig(32435)] = 185;
			parentQuery[ToolboxTable.ConnectConfig(32448)] = 186;
			parentQuery[ToolboxTable.ConnectConfig(32471)] = 187;
			parentQuery[ToolboxTable.ConnectConfig(32503)] = 188;
			parentQuery[ToolboxTable.ConnectConfig(31843)] = 189;
			parentQuery[ToolboxTable.ConnectConfig(31713)] = 190;
			parentQuery[ToolboxTable.ConnectConfig(32603)] = 191;
			parentQuery[ToolboxTable.ConnectConfig(32548)] = 192;
			parentQuery[ToolboxTable.ConnectConfig(32561)] = 193;
			parentQuery[ToolboxTable.ConnectConfig(32627)] = 194;
			parentQuery[ToolboxTable.ConnectConfig(32584)] = 195;
			parentQuery[ToolboxTable.ConnectConfig(32616)] = 196;
			parentQuery[ToolboxTable.ConnectConfig(31660)] = 197;
			parentQuery[ToolboxTable.ConnectConfig(32640)] = 198;
			parentQuery[ToolboxTable.ConnectConfig(32712)] = 199;
			parentQuery[ToolboxTable.ConnectConfig(32657)] = 200;
			parentQuery[ToolboxTable.ConnectConfig(32670)] = 201;
			parentQuery[ToolboxTable.ConnectConfig(32693)] = 202;
			parentQuery[ToolboxTable.ConnectConfig(32780)] = 203;
			parentQuery[ToolboxTable.ConnectConfig(32725)] = 204;
			parentQuery[ToolboxTable.ConnectConfig(32738)] = 205;
			parentQuery[ToolboxTable.ConnectConfig(32761)] = 206;
			parentQuery[ToolboxTable.ConnectConfig(32013)] = 207;
			parentQuery[ToolboxTable.ConnectConfig(32793)] = 208;
			parentQuery[ToolboxTable.ConnectConfig(32861)] = 209;
			parentQuery[ToolboxTable.ConnectConfig(32806)] = 210;
			parentQuery[ToolboxTable.ConnectConfig(32819)] = 211;
			parentQuery[ToolboxTable.ConnectConfig(32874)] = 212;
			parentQuery[ToolboxTable.ConnectConfig(32842)] = 213;
			parentQuery[ToolboxTable.ConnectConfig(31875)] = 214;
			parentQuery[ToolboxTable.ConnectConfig(31695)] = 215;
			parentQuery[ToolboxTable.ConnectConfig(32955)] = 216;
			parentQuery[ToolboxTable.ConnectConfig(32900)] = 217;
			parentQuery[ToolboxTable.ConnectConfig(32913)] = 218;
			parentQuery[ToolboxTable.ConnectConfig(32936)] = 219;
			parentQuery[ToolboxTable.ConnectConfig(32968)] = 220;
			parentQuery[ToolboxTable.ConnectConfig(31920)] = 221;
			parentQuery[ToolboxTable.ConnectConfig(32981)] = 222;
		}

		/// <summary>
		/// Returns the array that ShowRegistry allocates on each call, which holds one record.
		/// Until ShowRegistry has run, the value is whatever firstContainer already holds.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisconnectToolbox
		{
			get { return firstContainer; }
		}

		/// <summary>
		/// Selects the active name dictionary (namesHeader) and the matching data table
		/// (filterInitialized), then rebuilds the encoding record. The name must have at least one
		/// character, because the first one is dropped before lookup and an empty string makes
		/// Substring throw. If the canonical name matches none of the branches, namesHeader and
		/// filterInitialized keep their earlier values, but the record below is rebuilt either way.
		/// The branch list must stay in step with the one in DisableImage, or the two methods will
		/// pair different tables with the same name.
		/// </summary>
		internal void ShowRegistry(string userDataCount)
		{
			// Drops the leading character and canonicalises the rest. Unknown names fall back to
			// the string from ConnectConfig(41684), which the first branch below tests for.
			userDataCount = EditDialog(userDataCount.Substring(1));
			if (userDataCount == ToolboxTable.ConnectConfig(41684))
			{
				namesHeader = namesList;
				filterInitialized = currentContainer;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41703))
			{
				namesHeader = rootPath;
				filterInitialized = idInstance;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41732))
			{
				namesHeader = childGenerator;
				filterInitialized = activeSession;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41775))
			{
				namesHeader = lockHandle;
				filterInitialized = syncObject;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41810))
			{
				namesHeader = lastCategory;
				filterInitialized = childValues;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41825))
			{
				namesHeader = parentPath;
				filterInitialized = captionLength;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41850))
			{
				namesHeader = rootWindow;
				filterInitialized = urlDisposed;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41889))
			{
				namesHeader = parentQuery;
				filterInitialized = captionInitialized;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41920))
			{
				namesHeader = activeSyncObject;
				filterInitialized = syncObjectToken;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41943))
			{
				namesHeader = currentManager;
				filterInitialized = addressHeader;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41964))
			{
				namesHeader = currentCategory;
				filterInitialized = previousNames;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41997))
			{
				namesHeader = parentCaption;
				filterInitialized = lockToken;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41249))
			{
				// Only this branch and the next also set UncheckTextFile and UnregisterOutline,
				// recording the matched canonical name. For every other name those two fields keep
				// their current values.
				namesHeader = childLock;
				filterInitialized = fontInstance;
				UncheckTextFile = 4;
				UnregisterOutline = ToolboxTable.ConnectConfig(41249);
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41262))
			{
				namesHeader = outputAvailable;
				filterInitialized = nameLength;
				UncheckTextFile = 4;
				UnregisterOutline = ToolboxTable.ConnectConfig(41262);
			}

			// Resets firstQuery to a 1-by-1 box at the origin on every call, whichever branch was
			// taken.
			firstQuery = new BoundingBox(0, 0, 1, 1);

			// A new array is allocated on each call, so an array obtained earlier through
			// DisconnectToolbox is not updated by this call.
			firstContainer = new OtfEncodingRecordTable[1];

			// namesDisposed and the only slot of firstContainer refer to this same record object,
			// so a change made through one is seen through the other.
			OtfEncodingRecordTable currentValues = new OtfEncodingRecordTable();
			// In the OpenType cmap convention, platform 3 with encoding 1 is the Windows platform
			// with Unicode BMP encoding.
			currentValues.PlatformID = 3;
			currentValues.EncodingID = 1;
			currentValues.Encoding = (PdfFontEncoding)2;
			firstContainer[0] = currentValues;
			namesDisposed = currentValues;
		}

		/// <summary>
		/// Replaces five specific input values with fixed smaller codes and returns every other
		/// value unchanged. For example, 8217 returns 146, 8211 returns 150, and 65 returns 65.
		/// </summary>
		internal override int ClearTreeNode(int userDataCount)
		{
			switch (userDataCount)
			{
				case 8211:
					userDataCount = 150;
					break;
				case 8216:
					userDataCount = 145;
					break;
				case 8217:
					userDataCount = 146;
					break;
				case 8220:
					userDataCount = 147;
					break;
				case 8221:
					userDataCount = 148;
					break;
				default:
					break;
			}
			return userDataCount;
		}

		/// <summary>
		/// Creates a new DeviceInvoker bound to this instance on every call, then returns whatever
		/// its ConnectConfig produces for the given code and path.
		/// </summary>
		protected override GlyphDefinition RemoveTeltanex(int userDataCount, double previousUserData, ExtensibleGraphicPath propStoreID)
		{
			DeviceInvoker deviceInvoker = new DeviceInvoker(this);
			return deviceInvoker.ConnectConfig(userDataCount, propStoreID);
		}

		/// <summary>
		/// Returns the entry of filterInitialized for a code, or null when the code is 256 or more,
		/// when its slot in valuesEnabled is null, or when namesHeader has no entry for that name.
		/// For example, if valuesEnabled[65] holds a name that namesHeader maps to 7, the result is
		/// filterInitialized[7]. The result therefore depends on the pair most recently chosen by
		/// ShowRegistry.
		/// </summary>
		internal byte[] TestActivity(int userDataCount)
		{
			byte[] returnValue = null;
			if (userDataCount < 256)
			{
				string result = null;

				// valuesEnabled turns a code into a name, and namesHeader then turns that name
				// into the index used to read the table.
				result = valuesEnabled[userDataCount];
				if (result != null)
				{
					int indexValue = 0;
					if (namesHeader.TryGetValue(result, out indexValue))
					{
						returnValue = filterInitialized[indexValue];
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Searches valuesEnabled from the start and returns the index of the first slot that
		/// equals the given string, using ordinal string equality. When nothing matches, the result
		/// is 0, which cannot be told apart from a real match in slot 0.
		/// </summary>
		internal override int AttachDirectory(string userDataCount)
		{
			int x = 0;
			for (int i = 0; i < valuesEnabled.Length; i++)
			{
				if (valuesEnabled[i] == userDataCount)
				{
					x = i;
					break;
				}
			}
			return x;
		}

		/// <summary>
		/// Builds a width table for codes 0 to 255 from the canonical name in userDataCount and the
		/// 256 glyph names in previousUserData. The name must be at least one character long, and
		/// previousUserData must have at least 256 entries, or indexing throws. Unlike
		/// ShowRegistry, this method is static and changes no fields. It only reads the width array
		/// and dictionary that belong to the resolved name.
		/// </summary>
		internal static int[] DisableImage(string userDataCount, string[] previousUserData)
		{
			// Defaults are set before the branches run, so a canonical name that matches no branch
			// still gets the fontAvailable/namesList pair.
			int[] unsignedWidthTable = fontAvailable;
			int[] enabledItem = null;
			Dictionary<string, int> base64 = namesList;

			// Uses the same leading-character drop and canonicalisation as ShowRegistry, so the
			// two methods resolve any given input to the same branch.
			userDataCount = EditDialog(userDataCount.Substring(1));
			if (userDataCount == ToolboxTable.ConnectConfig(41684))
			{
				unsignedWidthTable = fontAvailable;
				base64 = namesList;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41703))
			{
				unsignedWidthTable = rootGenerator;
				base64 = rootPath;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41732))
			{
				unsignedWidthTable = activeFilter;
				base64 = childGenerator;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41775))
			{
				unsignedWidthTable = addressToken;
				base64 = lockHandle;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41810))
			{
				unsignedWidthTable = sessionAvailable;
				base64 = lastCategory;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41825))
			{
				unsignedWidthTable = lineMap;
				base64 = parentPath;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41850))
			{
				unsignedWidthTable = previousLock;
				base64 = rootWindow;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41889))
			{
				unsignedWidthTable = timerHeader;
				base64 = parentQuery;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41920))
			{
				unsignedWidthTable = caption;
				base64 = activeSyncObject;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41943))
			{
				unsignedWidthTable = windowHeader;
				base64 = currentManager;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41964))
			{
				unsignedWidthTable = userDataSet;
				base64 = currentCategory;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41997))
			{
				unsignedWidthTable = childWrapper;
				base64 = parentCaption;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41249))
			{
				unsignedWidthTable = optionsInstance;
				base64 = childLock;
			}
			else if (userDataCount == ToolboxTable.ConnectConfig(41262))
			{
				unsignedWidthTable = queryAvailable;
				base64 = outputAvailable;
			}
			double width = 0;

			// The result stays null only when the selected width array is null. Otherwise all 256
			// entries are filled, and any code without a name, or with a name missing from the
			// dictionary, gets width 0.
			if (unsignedWidthTable != null)
			{
				// The 768 ints are 256 triples, one per code.
				enabledItem = new int[768];
				for (int i = 0; i < 256; i++)
				{
					width = 0;

					string encoding = previousUserData[i];
					if (encoding != null)
					{
						int indexValue = 0;
						if (base64.TryGetValue(encoding, out indexValue))
						{
							width = unsignedWidthTable[indexValue];
						}
					}
					// Each triple is written as the first code, the last code, and the width, and
					// both codes are i. For code 65 with width 600, positions 195, 196 and 197
					// hold 65, 65 and 600.
					enabledItem[3*i] = i;
					enabledItem[3*i + 1] = i;
					// Since width only ever holds an int taken from the array, or 0, this cast
					// gives the original value back exactly.
					enabledItem[3*i + 2] = (int)width;
				}
			}
			return enabledItem;
		}

		/// <summary>
		/// Reports whether a name, after optionally dropping one leading marker and removing all
		/// occurrences of a second substring, appears in any group of propStoreSet. Null input
		/// throws on StartsWith.
		/// </summary>
		internal static bool QuoteMethod(string userDataCount)
		{
			// Only one leading character is removed, even if the marker occurs again right after
			// it.
			if (userDataCount.StartsWith(ToolboxTable.ConnectConfig(42022)))
			{
				userDataCount = userDataCount.Substring(1);
			}
			// The same removal is done in EditDialog, which is why a name accepted here
			// canonicalises to its group's first entry there.
			userDataCount = userDataCount.Replace(ToolboxTable.ConnectConfig(42025), "");
			for (int i = 0; i < propStoreSet.Length; i++)
			{
				if (Array.IndexOf(propStoreSet[i], userDataCount) != -1) return true;
			}
			return false;
		}

		/// <summary>
		/// Maps a name to its canonical form: the first element of the first propStoreSet group
		/// that contains the name once the same substring as in QuoteMethod is removed. The
		/// leading-marker check is not done here, so callers strip the first character themselves.
		/// If no group contains the name, the original input is never returned; the fixed default
		/// from ConnectConfig(41684) is returned instead.
		/// </summary>
		internal static string EditDialog(string userDataCount)
		{
			string overResult = userDataCount;
			userDataCount = userDataCount.Replace(ToolboxTable.ConnectConfig(42025), "");
			bool found = false;
			// Groups are searched in order, and the search stops at the first hit, so a name
			// listed in two groups always resolves to the earlier group's first entry.
			for (int i = 0; i < propStoreSet.Length; i++)
			{
				if (Array.IndexOf(propStoreSet[i], userDataCount) != -1)
				{
					overResult = propStoreSet[i][0];
					found = true;
					break;
				}
			}
			if (!found)
			{
				overResult = ToolboxTable.ConnectConfig(41684);
			}

			return overResult;
		}
	}
}
