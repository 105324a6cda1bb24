/*
 * Resolves font encoding names to a canonical name and uses it to pick a glyph-name-to-index
 * dictionary plus matching per-encoding data: glyph byte arrays for instance lookups, or width
 * arrays for static metric building. ToggleStore fills one of those dictionaries, queryHeader,
 * which ViewMenuItem and OpenWindow can then select. ViewMenuItem stores its choice in the
 * instance fields captionPosition and pathMap, so it must run before ReduceDatabase can return
 * anything. ReduceDatabase and HideWindow both go through lastPropStore, which maps a character
 * code to a glyph name. ShowRegistry and ResolveContext share the lastGenerator groups of name
 * aliases.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	#region LineInvoker
	internal partial class LineInvoker : DatabaseSerializer
	{
		#region ToggleStore
		/// <summary>
		/// Rebuilds queryHeader from scratch, mapping each glyph name from ProjectList.DeployAspect
		/// to a dense index from 0 to 222. The index is the slot used in the array paired with
		/// queryHeader: timerInstance in ViewMenuItem, valuesCount in OpenWindow.
		/// </summary>
		private static void ToggleStore()
		{
			// A fresh dictionary replaces any earlier one, so calling this again drops old entries
			// rather than merging. Assigning through the indexer overwrites an existing key
			// instead of throwing, so a name that repeats keeps only the last index written to it.
			queryHeader = new Dictionary<string, int>();
			queryHeader[ProjectList.DeployAspect(30069)] = 0;
			queryHeader[ProjectList.DeployAspect(30080)] = 1;
			queryHeader[ProjectList.DeployAspect(30093)] = 2;
			queryHeader[ProjectList.DeployAspect(30110)] = 3;
			queryHeader[ProjectList.DeployAspect(30131)] = 4;
			queryHeader[ProjectList.DeployAspect(30144)] = 5;
			queryHeader[ProjectList.DeployAspect(30159)] = 6;
			queryHeader[ProjectList.DeployAspect(30954)] = 7;
			queryHeader[ProjectList.DeployAspect(30199)] = 8;
			queryHeader[ProjectList.DeployAspect(30218)] = 9;
			queryHeader[ProjectList.DeployAspect(30239)] = 10;
			queryHeader[ProjectList.DeployAspect(30256)] = 11;
			queryHeader[ProjectList.DeployAspect(30265)] = 12;
			queryHeader[ProjectList.DeployAspect(30276)] = 13;
			queryHeader[ProjectList.DeployAspect(30289)] = 14;
			queryHeader[ProjectList.DeployAspect(30302)] = 15;
			queryHeader[ProjectList.DeployAspect(30313)] = 16;
			queryHeader[ProjectList.DeployAspect(30322)] = 17;
			queryHeader[ProjectList.DeployAspect(30329)] = 18;
			queryHeader[ProjectList.DeployAspect(30336)] = 19;
			queryHeader[ProjectList.DeployAspect(30347)] = 20;
			queryHeader[ProjectList.DeployAspect(30356)] = 21;
			queryHeader[ProjectList.DeployAspect(30365)] = 22;
			queryHeader[ProjectList.DeployAspect(30372)] = 23;
			queryHeader[ProjectList.DeployAspect(30383)] = 24;
			queryHeader[ProjectList.DeployAspect(30394)] = 25;
			queryHeader[ProjectList.DeployAspect(30403)] = 26;
			queryHeader[ProjectList.DeployAspect(30414)] = 27;
			queryHeader[ProjectList.DeployAspect(30433)] = 28;
			queryHeader[ProjectList.DeployAspect(30442)] = 29;
			queryHeader[ProjectList.DeployAspect(30453)] = 30;
			queryHeader[ProjectList.DeployAspect(30468)] = 31;
			queryHeader[ProjectList.DeployAspect(30485)] = 32;
			queryHeader[ProjectList.DeployAspect(30490)] = 33;
			queryHeader[ProjectList.DeployAspect(30493)] = 34;
			queryHeader[ProjectList.DeployAspect(30496)] = 35;
			queryHeader[ProjectList.DeployAspect(30499)] = 36;
			queryHeader[ProjectList.DeployAspect(30502)] = 37;
			queryHeader[ProjectList.DeployAspect(30505)] = 38;
			queryHeader[ProjectList.DeployAspect(30508)] = 39;
			queryHeader[ProjectList.DeployAspect(30511)] = 40;
			queryHeader[ProjectList.DeployAspect(30514)] = 41;
			queryHeader[ProjectList.DeployAspect(30517)] = 42;
			queryHeader[ProjectList.DeployAspect(30520)] = 43;
			queryHeader[ProjectList.DeployAspect(30523)] = 44;
			queryHeader[ProjectList.DeployAspect(30526)] = 45;
			queryHeader[ProjectList.DeployAspect(30529)] = 46;
			queryHeader[ProjectList.DeployAspect(30532)] = 47;
			queryHeader[ProjectList.DeployAspect(30535)] = 48;
			queryHeader[ProjectList.DeployAspect(30538)] = 49;
			queryHeader[ProjectList.DeployAspect(30541)] = 50;
			queryHeader[ProjectList.DeployAspect(30544)] = 51;
			queryHeader[ProjectList.DeployAspect(30547)] = 52;
			queryHeader[ProjectList.DeployAspect(30550)] = 53;
			queryHeader[ProjectList.DeployAspect(30553)] = 54;
			queryHeader[ProjectList.DeployAspect(30556)] = 55;
			queryHeader[ProjectList.DeployAspect(30559)] = 56;
			queryHeader[ProjectList.DeployAspect(30562)] = 57;
			queryHeader[ProjectList.DeployAspect(30565)] = 58;
			queryHeader[ProjectList.DeployAspect(30568)] = 59;
			queryHeader[ProjectList.DeployAspect(30591)] = 60;
			queryHeader[ProjectList.DeployAspect(30610)] = 61;
			queryHeader[ProjectList.DeployAspect(30635)] = 62;
			queryHeader[ProjectList.DeployAspect(30658)] = 63;
			queryHeader[ProjectList.DeployAspect(31376)] = 64;
			queryHeader[ProjectList.DeployAspect(30698)] = 65;
			queryHeader[ProjectList.DeployAspect(30701)] = 66;
			queryHeader[ProjectList.DeployAspect(30704)] = 67;
			queryHeader[ProjectList.DeployAspect(28812)] = 68;
			queryHeader[ProjectList.DeployAspect(30707)] = 69;
			queryHeader[ProjectList.DeployAspect(30710)] = 70;
			queryHeader[ProjectList.DeployAspect(29210)] = 71;
			queryHeader[ProjectList.DeployAspect(30713)] = 72;
			queryHeader[ProjectList.DeployAspect(30716)] = 73;
			queryHeader[ProjectList.DeployAspect(30719)] = 74;
			queryHeader[ProjectList.DeployAspect(30722)] = 75;
			queryHeader[ProjectList.DeployAspect(30725)] = 76;
			queryHeader[ProjectList.DeployAspect(30728)] = 77;
			queryHeader[ProjectList.DeployAspect(30731)] = 78;
			queryHeader[ProjectList.DeployAspect(30734)] = 79;
			queryHeader[ProjectList.DeployAspect(30737)] = 80;
			queryHeader[ProjectList.DeployAspect(30740)] = 81;
			queryHeader[ProjectList.DeployAspect(30743)] = 82;
			queryHeader[ProjectList.DeployAspect(30746)] = 83;
			queryHeader[ProjectList.DeployAspect(30749)] = 84;
			queryHeader[ProjectList.DeployAspect(30752)] = 85;
			queryHeader[ProjectList.DeployAspect(30755)] = 86;
			queryHeader[ProjectList.DeployAspect(30758)] = 87;
			queryHeader[ProjectList.DeployAspect(30761)] = 88;
			queryHeader[ProjectList.DeployAspect(30764)] = 89;
			queryHeader[ProjectList.DeployAspect(30767)] = 90;
			queryHeader[ProjectList.DeployAspect(30770)] = 91;
			queryHeader[ProjectList.DeployAspect(30789)] = 92;
			queryHeader[ProjectList.DeployAspect(30796)] = 93;
			queryHeader[ProjectList.DeployAspect(30817)] = 94;
			queryHeader[ProjectList.DeployAspect(31188)] = 95;
			queryHeader[ProjectList.DeployAspect(37162)] = 96;
			queryHeader[ProjectList.DeployAspect(31188)] = 97;
			queryHeader[ProjectList.DeployAspect(31201)] = 98;
			queryHeader[ProjectList.DeployAspect(30909)] = 99;
			queryHeader[ProjectList.DeployAspect(31230)] = 100;
			queryHeader[ProjectList.DeployAspect(31311)] = 101;
			queryHeader[ProjectList.DeployAspect(31108)] = 102;
			queryHeader[ProjectList.DeployAspect(31121)] = 103;
			queryHeader[ProjectList.DeployAspect(31398)] = 104;
			queryHeader[ProjectList.DeployAspect(31328)] = 105;
			queryHeader[ProjectList.DeployAspect(32422)] = 106;
			queryHeader[ProjectList.DeployAspect(31029)] = 107;
			queryHeader[ProjectList.DeployAspect(31630)] = 108;
			queryHeader[ProjectList.DeployAspect(31188)] = 109;
			queryHeader[ProjectList.DeployAspect(32535)] = 110;
			queryHeader[ProjectList.DeployAspect(31188)] = 111;
			queryHeader[ProjectList.DeployAspect(31188)] = 112;
			queryHeader[ProjectList.DeployAspect(30679)] = 113;
			queryHeader[ProjectList.DeployAspect(30178)] = 114;
			queryHeader[ProjectList.DeployAspect(30977)] = 115;
			queryHeader[ProjectList.DeployAspect(31255)] = 116;
			queryHeader[ProjectList.DeployAspect(31188)] = 117;
			queryHeader[ProjectList.DeployAspect(31095)] = 118;
			queryHeader[ProjectList.DeployAspect(31563)] = 119;
			queryHeader[ProjectList.DeployAspect(31419)] = 120;
			queryHeader[ProjectList.DeployAspect(31783)] = 121;
			queryHeader[ProjectList.DeployAspect(32887)] = 122;
			queryHeader[ProjectList.DeployAspect(31056)] = 123;
			queryHeader[ProjectList.DeployAspect(31708)] = 124;
			queryHeader[ProjectList.DeployAspect(31188)] = 125;
			queryHeader[ProjectList.DeployAspect(33000)] = 126;
			queryHeader[ProjectList.DeployAspect(32516)] = 127;
			queryHeader[ProjectList.DeployAspect(30838)] = 128;
			queryHeader[ProjectList.DeployAspect(30859)] = 129;
			queryHeader[ProjectList.DeployAspect(30868)] = 130;
			queryHeader[ProjectList.DeployAspect(30937)] = 131;
			queryHeader[ProjectList.DeployAspect(30902)] = 132;
			queryHeader[ProjectList.DeployAspect(31888)] = 133;
			queryHeader[ProjectList.DeployAspect(30922)] = 134;
			queryHeader[ProjectList.DeployAspect(31473)] = 135;
			queryHeader[ProjectList.DeployAspect(32064)] = 136;
			queryHeader[ProjectList.DeployAspect(31581)] = 137;
			queryHeader[ProjectList.DeployAspect(31002)] = 138;
			queryHeader[ProjectList.DeployAspect(31757)] = 139;
			queryHeader[ProjectList.DeployAspect(30276)] = 140;
			queryHeader[ProjectList.DeployAspect(31981)] = 141;
			queryHeader[ProjectList.DeployAspect(31430)] = 142;
			queryHeader[ProjectList.DeployAspect(31907)] = 143;
			queryHeader[ProjectList.DeployAspect(31824)] = 144;
			queryHeader[ProjectList.DeployAspect(31958)] = 145;
			queryHeader[ProjectList.DeployAspect(32037)] = 146;
			queryHeader[ProjectList.DeployAspect(31387)] = 147;
			queryHeader[ProjectList.DeployAspect(31778)] = 148;
			queryHeader[ProjectList.DeployAspect(31169)] = 149;
			queryHeader[ProjectList.DeployAspect(31140)] = 150;
			queryHeader[ProjectList.DeployAspect(31499)] = 151;
			queryHeader[ProjectList.DeployAspect(31734)] = 152;
			queryHeader[ProjectList.DeployAspect(31635)] = 153;
			queryHeader[ProjectList.DeployAspect(31282)] = 154;
			queryHeader[ProjectList.DeployAspect(31854)] = 155;
			queryHeader[ProjectList.DeployAspect(31809)] = 156;
			queryHeader[ProjectList.DeployAspect(31931)] = 157;
			queryHeader[ProjectList.DeployAspect(31351)] = 158;
			queryHeader[ProjectList.DeployAspect(32138)] = 159;
			queryHeader[ProjectList.DeployAspect(32083)] = 160;
			queryHeader[ProjectList.DeployAspect(32096)] = 161;
			queryHeader[ProjectList.DeployAspect(32162)] = 162;
			queryHeader[ProjectList.DeployAspect(32119)] = 163;
			queryHeader[ProjectList.DeployAspect(32151)] = 164;
			queryHeader[ProjectList.DeployAspect(31576)] = 165;
			queryHeader[ProjectList.DeployAspect(32175)] = 166;
			queryHeader[ProjectList.DeployAspect(32247)] = 167;
			queryHeader[ProjectList.DeployAspect(32192)] = 168;
			queryHeader[ProjectList.DeployAspect(32205)] = 169;
			queryHeader[ProjectList.DeployAspect(32228)] = 170;
			queryHeader[ProjectList.DeployAspect(32315)] = 171;
			queryHeader[ProjectList.DeployAspect(32260)] = 172;
			queryHeader[ProjectList.DeployAspect(32273)] = 173;
			queryHeader[ProjectList.DeployAspect(32296)] = 174;
			queryHeader[ProjectList.DeployAspect(31802)] = 175;
			queryHeader[ProjectList.DeployAspect(32328)] = 176;
			queryHeader[ProjectList.DeployAspect(32396)] = 177;
			queryHeader[ProjectList.DeployAspect(32341)] = 178;
			queryHeader[ProjectList.DeployAspect(32354)] = 179;
			queryHeader[ProjectList.DeployAspect(32409)] = 180;
			queryHeader[ProjectList.DeployAspect(32377)] = 181;
			queryHeader[ProjectList.DeployAspect(32020)] = 182;
			queryHeader[ProjectList.DeployAspect(31617)] = 183;
			queryHeader[ProjectList.DeployAspect(32490)] = 184;
			queryHeader[ProjectList.DeployAspect(32435)] = 185;
			queryHeader[ProjectList.DeployAspect(32448)] = 186;
			queryHeader[ProjectList.DeployAspect(32471)] = 187;
			queryHeader[ProjectList.DeployAspect(32503)] = 188;
			queryHeader[ProjectList.DeployAspect(31843)] = 189;
			queryHeader[ProjectList.DeployAspect(31713)] = 190;
			queryHeader[ProjectList.DeployAspect(32603)] = 191;
			queryHeader[ProjectList.DeployAspect(32548)] = 192;
			queryHeader[ProjectList.DeployAspect(32561)] = 193;
			queryHeader[ProjectList.DeployAspect(32627)] = 194;
			queryHeader[ProjectList.DeployAspect(32584)] = 195;
			queryHeader[ProjectList.DeployAspect(32616)] = 196;
			queryHeader[ProjectList.DeployAspect(31660)] = 197;
			queryHeader[ProjectList.DeployAspect(32640)] = 198;
			queryHeader[ProjectList.DeployAspect(32712)] = 199;
			queryHeader[ProjectList.DeployAspect(32657)] = 200;
			queryHeader[ProjectList.DeployAspect(32670)] = 201;
			queryHeader[ProjectList.DeployAspect(32693)] = 202;
			queryHeader[ProjectList.DeployAspect(32780)] = 203;
			queryHeader[ProjectList.DeployAspect(32725)] = 204;
			queryHeader[ProjectList.DeployAspect(32738)] = 205;
			queryHeader[ProjectList.DeployAspect(32761)] = 206;
			queryHeader[ProjectList.DeployAspect(32013)] = 207;
			queryHeader[ProjectList.DeployAspect(32793)] = 208;
			queryHeader[ProjectList.DeployAspect(32861)] = 209;
			queryHeader[ProjectList.DeployAspect(32806)] = 210;
			queryHeader[ProjectList.DeployAspect(32819)] = 211;
			queryHeader[ProjectList.DeployAspect(32874)] = 212;
			queryHeader[ProjectList.DeployAspect(32842)] = 213;
			queryHeader[ProjectList.DeployAspect(31875)] = 214;
			queryHeader[ProjectList.DeployAspect(31695)] = 215;
			queryHeader[ProjectList.DeployAspect(32955)] = 216;
			queryHeader[ProjectList.DeployAspect(32900)] = 217;
			queryHeader[ProjectList.DeployAspect(32913)] = 218;
			queryHeader[ProjectList.DeployAspect(32936)] = 219;
			queryHeader[ProjectList.DeployAspect(32968)] = 220;
			queryHeader[ProjectList.DeployAspect(31920)] = 221;
			queryHeader[ProjectList.DeployAspect(32981)] = 222;
		}
		#endregion

		#region EditContext
		/// <summary>
		/// Gets the character map tables.
		/// </summary>
		/// <value>The character map tables.</value>
		internal override OtfEncodingRecordTable[] EditContext
		{
			// Returns whatever ViewMenuItem last stored. After a ViewMenuItem call this is a
			// one-element array holding a single Unicode table.
			get { return fontHandle; }
		}
		#endregion

		#region ViewMenuItem
		/// <summary>
		/// Selects the encoding.
		/// </summary>
		/// <param name="encodingName">Name of the encoding.</param>
		internal void ViewMenuItem(string encodingName)
		{
			// The first character is dropped before normalising, so an empty string makes
			// Substring throw and a null argument fails on the call. ShowRegistry then returns
			// either the first alias of a matching lastGenerator group or the fallback name tested
			// in the first branch below.
			encodingName = ShowRegistry(encodingName.Substring(1));
			// Each branch selects a paired name-to-index dictionary (captionPosition) and an
			// index-to-glyph-data array (pathMap), which ReduceDatabase later uses together. If
			// the canonical name matches no branch, the previous pair is kept.
			if (encodingName == ProjectList.DeployAspect(41684))
			{
				captionPosition = windowMap;
				pathMap = activeNames;
			}
			else if (encodingName == ProjectList.DeployAspect(41703))
			{
				captionPosition = containerPosition;
				pathMap = addressHandle;
			}
			else if (encodingName == ProjectList.DeployAspect(41732))
			{
				captionPosition = uriList;
				pathMap = currentVersion;
			}
			else if (encodingName == ProjectList.DeployAspect(41775))
			{
				captionPosition = lineDisposed;
				pathMap = timerToken;
			}
			else if (encodingName == ProjectList.DeployAspect(41810))
			{
				captionPosition = pathAvailable;
				pathMap = generatorID;
			}
			else if (encodingName == ProjectList.DeployAspect(41825))
			{
				captionPosition = wrapperLength;
				pathMap = propStoreCollection;
			}
			else if (encodingName == ProjectList.DeployAspect(41850))
			{
				captionPosition = valuesDisposed;
				pathMap = childSession;
			}
			else if (encodingName == ProjectList.DeployAspect(41889))
			{
				captionPosition = queryHeader;
				pathMap = timerInstance;
			}
			else if (encodingName == ProjectList.DeployAspect(41920))
			{
				captionPosition = nextCaption;
				pathMap = reasonMap;
			}
			else if (encodingName == ProjectList.DeployAspect(41943))
			{
				captionPosition = timerPosition;
				pathMap = nodeAvailable;
			}
			else if (encodingName == ProjectList.DeployAspect(41964))
			{
				captionPosition = wrapperInstance;
				pathMap = handlerLength;
			}
			else if (encodingName == ProjectList.DeployAspect(41997))
			{
				captionPosition = timerHeader;
				pathMap = parentPropStore;
			}
			else if (encodingName == ProjectList.DeployAspect(41249))
			{
				captionPosition = lockID;
				pathMap = currentLog;
				// This branch and the next one also set InsertOptions to 4 and record their own
				// name in BatchBuildCondition; the other branches leave both properties unchanged.
				InsertOptions = 4;
				BatchBuildCondition = ProjectList.DeployAspect(41249);
			}
			else if (encodingName == ProjectList.DeployAspect(41262))
			{
				captionPosition = reasonCollection;
				pathMap = rootData;
				InsertOptions = 4;
				BatchBuildCondition = ProjectList.DeployAspect(41262);
			}

			// create default otf character map table
			addressList = new BoundingBox(0, 0, 1, 1);
			// This part runs for every encoding name, so each call replaces fontHandle and
			// uriCollection with one new table, platform 3 and encoding 1, marked as Unicode.
			// addressList is likewise reset to a unit bounding box from (0,0) to (1,1).
			fontHandle = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable table = new OtfEncodingRecordTable();
			table.PlatformID = 3;
			table.EncodingID = 1;
			table.Encoding = PdfFontEncoding.Unicode;
			fontHandle[0] = table;

			// uriCollection refers to the same table object stored in fontHandle[0], so a change
			// made through either field is visible through the other.
			uriCollection = table;
		}
		#endregion

		#region RegisterToolbox
		/// <summary>
		/// Maps five Unicode punctuation code points to single-byte codes between 145 and 150 and
		/// returns every other code unchanged. For example, 8220 becomes 147 and 8211 becomes 150,
		/// while 65 comes back as 65.
		/// </summary>
		internal override int RegisterToolbox(int code)
		{
			switch (code)
			{
				case 8216: // unicode single left quotation mark
					code = 145;
					break;
				case 8217: // unicode single right quotation mark
					code = 146;
					break;
				case 8220: // unicode double left quotation mark
					code = 147;
					break;
				case 8221: // unicode double right quotation mark
					code = 148;
					break;
				case 8211: // unicode en dash
					code = 150;
					break;
				// These two cases only break, so 8218 and 8219 are returned as they came in, just
				// like any code without a case.
				case 8218: // unicode single low - 9 quotation mark
					break;
				case 8219: // unicode single high - reversed - 9 quotation mark
					break;
			}
			return code;
		}
		#endregion

		#region CleanDatabase
		/// <summary>
		/// Gets the character glyph definition.
		/// </summary>
		/// <param name="character">The character.</param>
		/// <param name="fontSize">Size of the font.</param>
		/// <param name="path">The graphic path.</param>
		/// <returns>The glyph definition.</returns>
		protected override GlyphDefinition CleanDatabase(int character, double fontSize, ExtensibleGraphicPath path)
		{
			// Builds a new ProcessInfo over this instance on every call and hands it the character
			// and path. The glyph definition comes entirely from that helper's DeployAspect.
			ProcessInfo registry = new ProcessInfo(this);
			return registry.DeployAspect(character, path);
		}
		#endregion

		#region ReduceDatabase
		/// <summary>
		/// Maps the character code to glyph identifier for character.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The glyph data, or null if not found.</returns>
		internal byte[] ReduceDatabase(int characterCode)
		{
			// The lookup runs in three steps: code to glyph name through lastPropStore, name to
			// index through captionPosition, then index to bytes through pathMap. A null result
			// means one of those steps found nothing.
			byte[] glyphIndex = null;
			// Codes of 256 and above skip the lookup and return null. A negative code passes this
			// test and is then used directly as an index into lastPropStore, which throws.
			if (characterCode < 256)
			{
				string characterName = null;
				characterName = lastPropStore[characterCode];
				if (characterName != null)
				{
					int glyphTableIndex = 0;
					// captionPosition and pathMap come from the most recent ViewMenuItem call.
					// TryGetValue leaves glyphTableIndex at 0 when the name is missing, but that
					// value is only used when the lookup succeeds.
					if (captionPosition.TryGetValue(characterName, out glyphTableIndex))
					{
						glyphIndex = pathMap[glyphTableIndex];
					}
				}
			}
			return glyphIndex;
		}
		#endregion

		#region HideWindow
		/// <summary>
		/// Gets the character code by glyph name.
		/// </summary>
		/// <param name="glyphName">Name of the glyph.</param>
		/// <returns>System.Int32.</returns>
		internal override int HideWindow(string glyphName)
		{
			// Returns 0 both when the name sits at index 0 and when it is not found at all, so
			// callers cannot tell those two cases apart.
			int characterCode = 0;
			// try to find character code by glyph name
			for (int i = 0; i < lastPropStore.Length; i++)
			{
				// The string equality is ordinal and null-aware: the first matching slot wins, and
				// a null glyphName matches the first null entry.
				if (lastPropStore[i] == glyphName)
				{
					characterCode = i;
					break;
				}
			}
			return characterCode;
		}
		#endregion

		#region OpenWindow
		/// <summary>
		/// Gets the otf glyph standard metrics.
		/// </summary>
		/// <param name="fontEncoding">The font encoding.</param>
		/// <returns>System.Int32[].</returns>
		internal static int[] OpenWindow(string fontEncoding, string[] containerProps)
		{
			// Before any branch runs, the defaults are lockAvailable and windowMap. These are the
			// same pair the first branch assigns, which is also the branch for ShowRegistry's
			// fallback name. A canonical name that matches no branch keeps these defaults too.
			int[] reason = lockAvailable;
			int[] result = null;
			Dictionary<string, int> generatorPosition = windowMap;

			// This strips the first character and normalises the name just as ViewMenuItem does,
			// so the same input selects matching dictionaries in both methods. An empty
			// fontEncoding throws here.
			fontEncoding = ShowRegistry(fontEncoding.Substring(1));
			if (fontEncoding == ProjectList.DeployAspect(41684))
			{
				reason = lockAvailable;
				generatorPosition = windowMap;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41703))
			{
				reason = firstCategory;
				generatorPosition = containerPosition;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41732))
			{
				reason = childSyncObject;
				generatorPosition = uriList;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41775))
			{
				reason = lastId;
				generatorPosition = lineDisposed;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41810))
			{
				reason = namesEnabled;
				generatorPosition = pathAvailable;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41825))
			{
				reason = userData;
				generatorPosition = wrapperLength;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41850))
			{
				reason = colorInitialized;
				generatorPosition = valuesDisposed;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41889))
			{
				reason = valuesCount;
				generatorPosition = queryHeader;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41920))
			{
				reason = sessionToken;
				generatorPosition = nextCaption;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41943))
			{
				reason = outputMap;
				generatorPosition = timerPosition;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41964))
			{
				reason = timerID;
				generatorPosition = wrapperInstance;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41997))
			{
				reason = parentUserData;
				generatorPosition = timerHeader;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41249))
			{
				reason = childNames;
				generatorPosition = lockID;
			}
			else if (fontEncoding == ProjectList.DeployAspect(41262))
			{
				reason = messageInitialized;
				generatorPosition = reasonCollection;
			}

			// The method returns null when the selected width array is null. Otherwise it always
			// builds a full 256-entry table, whatever the glyph names are.
			double standardWidth = 0;
			if (reason != null)
			{
				// 768 is 256 entries times 3 ints. Each character code gets a triple laid out as
				// code, code, width.
				result = new int[768];
				for (int i = 0; i < 256; i++)
				{
					standardWidth = 0;
					string glyphName = containerProps[i];
					if (glyphName != null)
					{
						int metricIndex = 0;
						// containerProps must have at least 256 entries, indexed by character
						// code. A null name, or a name missing from the selected dictionary, gives
						// a width of 0.
						if (generatorPosition.TryGetValue(glyphName, out metricIndex))
						{
							standardWidth = reason[metricIndex];
						}
					}
					// Worked example: for i = 65 whose name maps to metric index 10, the code
					// writes result[195] = 65, result[196] = 65 and result[197] = reason[10].
					result[i * 3] = i;
					result[i * 3 + 1] = i;
					result[i * 3 + 2] = (int)standardWidth;
				}
			}
			return result;
		}
		#endregion

		#region ResolveContext
		/// <summary>
		/// Determines whether the specified encoding is standard encoding.
		/// </summary>
		/// <param name="encoding">The encoding.</param>
		/// <returns>
		///   <c>true</c> if the specified encoding is standard encoding; otherwise, <c>false</c>.
		/// </returns>
		internal static bool ResolveContext(string encoding)
		{
			// Only one leading character is removed when the prefix matches. ShowRegistry has no
			// such step, because its callers strip the first character themselves.
			if (encoding.StartsWith(ProjectList.DeployAspect(42022)))
			{
				encoding = encoding.Substring(1);
			}
			// Every occurrence of this substring is removed, not only a leading or trailing one,
			// before the name is compared against the groups.
			encoding = encoding.Replace(ProjectList.DeployAspect(42025), "");

			// The name counts as standard if it appears at any position in any lastGenerator
			// group, not just as a group's first entry. An empty lastGenerator gives false.
			for (int i = 0; i < lastGenerator.Length; i++)
			{
				if( Array.IndexOf( lastGenerator[i], encoding ) != -1)
				{
					return true;
				}
			}

			return false;
		}
		#endregion

		#region ShowRegistry
		internal static string ShowRegistry(string encoding)
		{
			// The initial copy of the argument is always overwritten below: a match yields the
			// group's canonical name, and anything else yields the fallback.
			string result = encoding;
			encoding = encoding.Replace(ProjectList.DeployAspect(42025), "");

			bool found = false;
			// The groups are searched in order and the first group that contains the cleaned name
			// wins, so an alias listed in two groups resolves to the earlier one.
			for (int i = 0; i < lastGenerator.Length; i++)
			{
				if (Array.IndexOf(lastGenerator[i], encoding) != -1)
				{
					// Element 0 of each group is the canonical spelling. For example, a name found
					// as the third entry of group 2 returns lastGenerator[2][0].
					result = lastGenerator[i][0];
					found = true;
					break;
				}
			}

			// An unrecognised name resolves to the same fallback name that the first branch in
			// ViewMenuItem and OpenWindow compares against, so unknown encodings get those default
			// tables.
			if (!found)
			{
				result = ProjectList.DeployAspect(41684);
			}
			return result;
		}
		#endregion
	}
	#endregion
}
