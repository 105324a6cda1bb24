/*
 * Looks up per-character data for a font chosen by name from fourteen recognized names.
 * UncheckMemory turns an incoming name into the first entry of its alias row in wrapperHeader.
 * ShowDialog uses that name to choose which name-to-index dictionary (lineAvailable) and which
 * indexed byte data (sessionEnabled) the instance reads. It also gives the instance a single cmap
 * record with WinAnsi encoding. TestReference then resolves a character code through three tables
 * in turn: lastReason maps the code to a name, lineAvailable maps the name to an index, and
 * sessionEnabled maps the index to bytes. OpenAssembly does a similar static lookup over all 256
 * codes into integer tables, so ShowDialog must run before TestReference reads the selected
 * tables.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class TextFileSettings : BitmapConverter
	{
		/// <summary>
		/// Creates colorInitialized and fills it with 223 assignments, mapping names returned by
		/// ToolbarType.UnregisterClient to the indices 0 through 222. ShowDialog and OpenAssembly
		/// use this dictionary as the name-to-index map in their eighth branch. There, the index
		/// selects an entry in idInstance or in generatorHeader.
		/// </summary>
		private static void InsertCommand()
		{
			colorInitialized = new System.Collections.Generic.Dictionary<String, int>(); colorInitialized[ToolbarType.UnregisterClient(30922)] = 0; colorInitialized[ToolbarType.UnregisterClient(30933)] = 1;
			colorInitialized[ToolbarType.UnregisterClient(30946)] = 2; colorInitialized[ToolbarType.UnregisterClient(30963)] = 3; colorInitialized[ToolbarType.UnregisterClient(30984)] = 4;
			colorInitialized[ToolbarType.UnregisterClient(30997)] = 5; colorInitialized[ToolbarType.UnregisterClient(31012)] = 6; colorInitialized[ToolbarType.UnregisterClient(31807)] = 7;
			colorInitialized[ToolbarType.UnregisterClient(31052)] = 8; colorInitialized[ToolbarType.UnregisterClient(31071)] = 9; colorInitialized[ToolbarType.UnregisterClient(31092)] = 10;
			colorInitialized[ToolbarType.UnregisterClient(31109)] = 11; colorInitialized[ToolbarType.UnregisterClient(31118)] = 12; colorInitialized[ToolbarType.UnregisterClient(31129)] = 13;
			colorInitialized[ToolbarType.UnregisterClient(31142)] = 14; colorInitialized[ToolbarType.UnregisterClient(31155)] = 15; colorInitialized[ToolbarType.UnregisterClient(31166)] = 16;
			colorInitialized[ToolbarType.UnregisterClient(31175)] = 17; colorInitialized[ToolbarType.UnregisterClient(31182)] = 18; colorInitialized[ToolbarType.UnregisterClient(31189)] = 19;
			colorInitialized[ToolbarType.UnregisterClient(31200)] = 20; colorInitialized[ToolbarType.UnregisterClient(31209)] = 21; colorInitialized[ToolbarType.UnregisterClient(31218)] = 22;
			colorInitialized[ToolbarType.UnregisterClient(31225)] = 23; colorInitialized[ToolbarType.UnregisterClient(31236)] = 24; colorInitialized[ToolbarType.UnregisterClient(31247)] = 25;
			colorInitialized[ToolbarType.UnregisterClient(31256)] = 26; colorInitialized[ToolbarType.UnregisterClient(31267)] = 27; colorInitialized[ToolbarType.UnregisterClient(31286)] = 28;
			colorInitialized[ToolbarType.UnregisterClient(31295)] = 29; colorInitialized[ToolbarType.UnregisterClient(31306)] = 30; colorInitialized[ToolbarType.UnregisterClient(31321)] = 31;
			colorInitialized[ToolbarType.UnregisterClient(31338)] = 32; colorInitialized[ToolbarType.UnregisterClient(31343)] = 33; colorInitialized[ToolbarType.UnregisterClient(31346)] = 34;
			colorInitialized[ToolbarType.UnregisterClient(31349)] = 35; colorInitialized[ToolbarType.UnregisterClient(31352)] = 36; colorInitialized[ToolbarType.UnregisterClient(31355)] = 37;
			colorInitialized[ToolbarType.UnregisterClient(31358)] = 38; colorInitialized[ToolbarType.UnregisterClient(31361)] = 39; colorInitialized[ToolbarType.UnregisterClient(166)] = 40;
			colorInitialized[ToolbarType.UnregisterClient(31364)] = 41; colorInitialized[ToolbarType.UnregisterClient(31367)] = 42; colorInitialized[ToolbarType.UnregisterClient(31370)] = 43;
			colorInitialized[ToolbarType.UnregisterClient(31373)] = 44; colorInitialized[ToolbarType.UnregisterClient(31376)] = 45; colorInitialized[ToolbarType.UnregisterClient(31379)] = 46;
			colorInitialized[ToolbarType.UnregisterClient(31382)] = 47; colorInitialized[ToolbarType.UnregisterClient(31385)] = 48; colorInitialized[ToolbarType.UnregisterClient(31388)] = 49;
			colorInitialized[ToolbarType.UnregisterClient(31391)] = 50; colorInitialized[ToolbarType.UnregisterClient(31394)] = 51; colorInitialized[ToolbarType.UnregisterClient(31397)] = 52;
			colorInitialized[ToolbarType.UnregisterClient(31400)] = 53; colorInitialized[ToolbarType.UnregisterClient(163)] = 54; colorInitialized[ToolbarType.UnregisterClient(31403)] = 55;
			colorInitialized[ToolbarType.UnregisterClient(31406)] = 56; colorInitialized[ToolbarType.UnregisterClient(31409)] = 57; colorInitialized[ToolbarType.UnregisterClient(31412)] = 58;
			colorInitialized[ToolbarType.UnregisterClient(31415)] = 59; colorInitialized[ToolbarType.UnregisterClient(31438)] = 60; colorInitialized[ToolbarType.UnregisterClient(31457)] = 61;
			colorInitialized[ToolbarType.UnregisterClient(31482)] = 62; colorInitialized[ToolbarType.UnregisterClient(31505)] = 63; colorInitialized[ToolbarType.UnregisterClient(32229)] = 64;
			colorInitialized[ToolbarType.UnregisterClient(31545)] = 65; colorInitialized[ToolbarType.UnregisterClient(31548)] = 66; colorInitialized[ToolbarType.UnregisterClient(31551)] = 67;
			colorInitialized[ToolbarType.UnregisterClient(31554)] = 68; colorInitialized[ToolbarType.UnregisterClient(31557)] = 69; colorInitialized[ToolbarType.UnregisterClient(31560)] = 70;
			colorInitialized[ToolbarType.UnregisterClient(31563)] = 71; colorInitialized[ToolbarType.UnregisterClient(31566)] = 72; colorInitialized[ToolbarType.UnregisterClient(31569)] = 73;
			colorInitialized[ToolbarType.UnregisterClient(31572)] = 74; colorInitialized[ToolbarType.UnregisterClient(31575)] = 75; colorInitialized[ToolbarType.UnregisterClient(31578)] = 76;
			colorInitialized[ToolbarType.UnregisterClient(31581)] = 77; colorInitialized[ToolbarType.UnregisterClient(31584)] = 78; colorInitialized[ToolbarType.UnregisterClient(31587)] = 79;
			colorInitialized[ToolbarType.UnregisterClient(31590)] = 80; colorInitialized[ToolbarType.UnregisterClient(31593)] = 81; colorInitialized[ToolbarType.UnregisterClient(31596)] = 82;
			colorInitialized[ToolbarType.UnregisterClient(31599)] = 83; colorInitialized[ToolbarType.UnregisterClient(31602)] = 84; colorInitialized[ToolbarType.UnregisterClient(31605)] = 85;
			colorInitialized[ToolbarType.UnregisterClient(31608)] = 86; colorInitialized[ToolbarType.UnregisterClient(31611)] = 87; colorInitialized[ToolbarType.UnregisterClient(31614)] = 88;
			colorInitialized[ToolbarType.UnregisterClient(31617)] = 89; colorInitialized[ToolbarType.UnregisterClient(31620)] = 90; colorInitialized[ToolbarType.UnregisterClient(31623)] = 91;
			colorInitialized[ToolbarType.UnregisterClient(31642)] = 92; colorInitialized[ToolbarType.UnregisterClient(31649)] = 93; colorInitialized[ToolbarType.UnregisterClient(31670)] = 94;
			// Assigning through the indexer replaces an existing entry rather than throwing as Add
			// would. So if two calls here return equal strings, that key keeps the later index;
			// for example, a key written as 95 and then as 97 ends up mapped to 97.
			colorInitialized[ToolbarType.UnregisterClient(32041)] = 95; colorInitialized[ToolbarType.UnregisterClient(38015)] = 96; colorInitialized[ToolbarType.UnregisterClient(32041)] = 97;
			colorInitialized[ToolbarType.UnregisterClient(32054)] = 98; colorInitialized[ToolbarType.UnregisterClient(31762)] = 99; colorInitialized[ToolbarType.UnregisterClient(32083)] = 100;
			colorInitialized[ToolbarType.UnregisterClient(32164)] = 101; colorInitialized[ToolbarType.UnregisterClient(31961)] = 102; colorInitialized[ToolbarType.UnregisterClient(31974)] = 103;
			colorInitialized[ToolbarType.UnregisterClient(32251)] = 104; colorInitialized[ToolbarType.UnregisterClient(32181)] = 105; colorInitialized[ToolbarType.UnregisterClient(33275)] = 106;
			colorInitialized[ToolbarType.UnregisterClient(31882)] = 107; colorInitialized[ToolbarType.UnregisterClient(32483)] = 108; colorInitialized[ToolbarType.UnregisterClient(32041)] = 109;
			colorInitialized[ToolbarType.UnregisterClient(33388)] = 110; colorInitialized[ToolbarType.UnregisterClient(32041)] = 111; colorInitialized[ToolbarType.UnregisterClient(32041)] = 112;
			colorInitialized[ToolbarType.UnregisterClient(31526)] = 113; colorInitialized[ToolbarType.UnregisterClient(31031)] = 114; colorInitialized[ToolbarType.UnregisterClient(31830)] = 115;
			colorInitialized[ToolbarType.UnregisterClient(32108)] = 116; colorInitialized[ToolbarType.UnregisterClient(32041)] = 117; colorInitialized[ToolbarType.UnregisterClient(31948)] = 118;
			colorInitialized[ToolbarType.UnregisterClient(32416)] = 119; colorInitialized[ToolbarType.UnregisterClient(32272)] = 120; colorInitialized[ToolbarType.UnregisterClient(32636)] = 121;
			colorInitialized[ToolbarType.UnregisterClient(33740)] = 122; colorInitialized[ToolbarType.UnregisterClient(31909)] = 123; colorInitialized[ToolbarType.UnregisterClient(32561)] = 124;
			colorInitialized[ToolbarType.UnregisterClient(32041)] = 125; colorInitialized[ToolbarType.UnregisterClient(33853)] = 126; colorInitialized[ToolbarType.UnregisterClient(33369)] = 127;
			colorInitialized[ToolbarType.UnregisterClient(31691)] = 128; colorInitialized[ToolbarType.UnregisterClient(31712)] = 129; colorInitialized[ToolbarType.UnregisterClient(31721)] = 130;
			colorInitialized[ToolbarType.UnregisterClient(31790)] = 131; colorInitialized[ToolbarType.UnregisterClient(31755)] = 132; colorInitialized[ToolbarType.UnregisterClient(32741)] = 133;
			colorInitialized[ToolbarType.UnregisterClient(31775)] = 134; colorInitialized[ToolbarType.UnregisterClient(32326)] = 135; colorInitialized[ToolbarType.UnregisterClient(32917)] = 136;
			colorInitialized[ToolbarType.UnregisterClient(32434)] = 137; colorInitialized[ToolbarType.UnregisterClient(31855)] = 138; colorInitialized[ToolbarType.UnregisterClient(32610)] = 139;
			colorInitialized[ToolbarType.UnregisterClient(31129)] = 140; colorInitialized[ToolbarType.UnregisterClient(32834)] = 141; colorInitialized[ToolbarType.UnregisterClient(32283)] = 142;
			colorInitialized[ToolbarType.UnregisterClient(32760)] = 143; colorInitialized[ToolbarType.UnregisterClient(32677)] = 144; colorInitialized[ToolbarType.UnregisterClient(32811)] = 145;
			colorInitialized[ToolbarType.UnregisterClient(32890)] = 146; colorInitialized[ToolbarType.UnregisterClient(32240)] = 147; colorInitialized[ToolbarType.UnregisterClient(32631)] = 148;
			colorInitialized[ToolbarType.UnregisterClient(32022)] = 149; colorInitialized[ToolbarType.UnregisterClient(31993)] = 150; colorInitialized[ToolbarType.UnregisterClient(32352)] = 151;
			colorInitialized[ToolbarType.UnregisterClient(32587)] = 152; colorInitialized[ToolbarType.UnregisterClient(32488)] = 153; colorInitialized[ToolbarType.UnregisterClient(32135)] = 154;
			colorInitialized[ToolbarType.UnregisterClient(32707)] = 155; colorInitialized[ToolbarType.UnregisterClient(32662)] = 156; colorInitialized[ToolbarType.UnregisterClient(32784)] = 157;
			colorInitialized[ToolbarType.UnregisterClient(32204)] = 158; colorInitialized[ToolbarType.UnregisterClient(32991)] = 159; colorInitialized[ToolbarType.UnregisterClient(32936)] = 160;
			colorInitialized[ToolbarType.UnregisterClient(32949)] = 161; colorInitialized[ToolbarType.UnregisterClient(33015)] = 162; colorInitialized[ToolbarType.UnregisterClient(32972)] = 163;
			colorInitialized[ToolbarType.UnregisterClient(33004)] = 164; colorInitialized[ToolbarType.UnregisterClient(32429)] = 165; colorInitialized[ToolbarType.UnregisterClient(33028)] = 166;
			colorInitialized[ToolbarType.UnregisterClient(33100)] = 167; colorInitialized[ToolbarType.UnregisterClient(33045)] = 168; colorInitialized[ToolbarType.UnregisterClient(33058)] = 169;
			colorInitialized[ToolbarType.UnregisterClient(33081)] = 170; colorInitialized[ToolbarType.UnregisterClient(33168)] = 171; colorInitialized[ToolbarType.UnregisterClient(33113)] = 172;
			colorInitialized[ToolbarType.UnregisterClient(33126)] = 173; colorInitialized[ToolbarType.UnregisterClient(33149)] = 174; colorInitialized[ToolbarType.UnregisterClient(32655)] = 175;
			colorInitialized[ToolbarType.UnregisterClient(33181)] = 176; colorInitialized[ToolbarType.UnregisterClient(33249)] = 177; colorInitialized[ToolbarType.UnregisterClient(33194)] = 178;
			colorInitialized[ToolbarType.UnregisterClient(33207)] = 179; colorInitialized[ToolbarType.UnregisterClient(33262)] = 180; colorInitialized[ToolbarType.UnregisterClient(33230)] = 181;
			colorInitialized[ToolbarType.UnregisterClient(32873)] = 182; colorInitialized[ToolbarType.UnregisterClient(32470)] = 183; colorInitialized[ToolbarType.UnregisterClient(33343)] = 184;
			colorInitialized[ToolbarType.UnregisterClient(33288)] = 185; colorInitialized[ToolbarType.UnregisterClient(33301)] = 186; colorInitialized[ToolbarType.UnregisterClient(33324)] = 187;
			colorInitialized[ToolbarType.UnregisterClient(33356)] = 188; colorInitialized[ToolbarType.UnregisterClient(32696)] = 189; colorInitialized[ToolbarType.UnregisterClient(32566)] = 190;
			colorInitialized[ToolbarType.UnregisterClient(33456)] = 191; colorInitialized[ToolbarType.UnregisterClient(33401)] = 192; colorInitialized[ToolbarType.UnregisterClient(33414)] = 193;
			colorInitialized[ToolbarType.UnregisterClient(33480)] = 194; colorInitialized[ToolbarType.UnregisterClient(33437)] = 195; colorInitialized[ToolbarType.UnregisterClient(33469)] = 196;
			colorInitialized[ToolbarType.UnregisterClient(32513)] = 197; colorInitialized[ToolbarType.UnregisterClient(33493)] = 198; colorInitialized[ToolbarType.UnregisterClient(33565)] = 199;
			colorInitialized[ToolbarType.UnregisterClient(33510)] = 200; colorInitialized[ToolbarType.UnregisterClient(33523)] = 201; colorInitialized[ToolbarType.UnregisterClient(33546)] = 202;
			colorInitialized[ToolbarType.UnregisterClient(33633)] = 203; colorInitialized[ToolbarType.UnregisterClient(33578)] = 204; colorInitialized[ToolbarType.UnregisterClient(33591)] = 205;
			colorInitialized[ToolbarType.UnregisterClient(33614)] = 206; colorInitialized[ToolbarType.UnregisterClient(32866)] = 207; colorInitialized[ToolbarType.UnregisterClient(33646)] = 208;
			colorInitialized[ToolbarType.UnregisterClient(33714)] = 209; colorInitialized[ToolbarType.UnregisterClient(33659)] = 210; colorInitialized[ToolbarType.UnregisterClient(33672)] = 211;
			colorInitialized[ToolbarType.UnregisterClient(33727)] = 212; colorInitialized[ToolbarType.UnregisterClient(33695)] = 213; colorInitialized[ToolbarType.UnregisterClient(32728)] = 214;
			colorInitialized[ToolbarType.UnregisterClient(32548)] = 215; colorInitialized[ToolbarType.UnregisterClient(33808)] = 216; colorInitialized[ToolbarType.UnregisterClient(33753)] = 217;
			colorInitialized[ToolbarType.UnregisterClient(33766)] = 218; colorInitialized[ToolbarType.UnregisterClient(33789)] = 219; colorInitialized[ToolbarType.UnregisterClient(33821)] = 220;
			colorInitialized[ToolbarType.UnregisterClient(32773)] = 221; colorInitialized[ToolbarType.UnregisterClient(33834)] = 222;
		}

		/// <summary>
		/// Returns the one-element record array that ShowDialog builds, so it reflects whichever
		/// font was last selected on this instance.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] CopyContext { get { return childLog; } }
		
		/// <summary>
		/// Selects the lookup tables for one font name and resets the encoding record.
		/// TestReference reads lineAvailable and sessionEnabled, so it needs this call first.
		/// </summary>
		internal void ShowDialog(String managerCache)
		{
			// The first character is dropped unconditionally before normalizing, so an empty
			// string throws from Substring. UncheckMemory returns the first branch's name for
			// anything it does not recognize, so unknown fonts select the first pair.
			managerCache = UncheckMemory(managerCache.Substring(1));
			// Each branch pairs a name-to-index dictionary with the array it indexes. The two must
			// stay matched, because TestReference uses an index from one to read the other.
			if (managerCache == ToolbarType.UnregisterClient(42341))
			{
				lineAvailable = colorCollection; sessionEnabled = childSession;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42360))
			{
				lineAvailable = optionsList; sessionEnabled = parentTimer;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42389))
			{
				lineAvailable = variable; sessionEnabled = valuesPosition;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42432))
			{
				lineAvailable = categoryDisposed; sessionEnabled = currentUrl;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42467))
			{
				lineAvailable = keywordsSet; sessionEnabled = cancelList;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42482))
			{
				lineAvailable = dataDisposed; sessionEnabled = currentSession;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42507))
			{
				lineAvailable = sessionHeader; sessionEnabled = node;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42546))
			{
				lineAvailable = colorInitialized; sessionEnabled = idInstance;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42577))
			{
				lineAvailable = activeFont; sessionEnabled = captionHandle;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42600))
			{
				lineAvailable = nextKeywords; sessionEnabled = parentId;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42621))
			{
				lineAvailable = handlerList; sessionEnabled = activeWindow;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42654))
			{
				lineAvailable = nextCaption; sessionEnabled = captionHeader;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42102))
			{
				// Only the last two names also set ViewDatabase to 4 and store their name in
				// ClearDeployment; the other twelve branches leave those fields as they were.
				lineAvailable = childPropStore; sessionEnabled = dataInstance; ViewDatabase = 4; ClearDeployment = ToolbarType.UnregisterClient(42102);
			}
			else if (managerCache == ToolbarType.UnregisterClient(42115))
			{
				lineAvailable = nameHandle; sessionEnabled = managerSet; ViewDatabase = 4; ClearDeployment = ToolbarType.UnregisterClient(42115);
			}

			// The bounding box is set to the unit square for every font, whatever branch was
			// taken.
			fontSet = new BoundingBox(0, 0, 1, 1);

			// Builds a single cmap-style record with platform 3 and encoding 1, the Windows
			// Unicode BMP pair in the OpenType cmap table, and attaches the WinAnsi encoding to
			// it.
			childLog = new OtfEncodingRecordTable[1];
			var itemsKind = new OtfEncodingRecordTable();
			itemsKind.PlatformID = 3;
			itemsKind.EncodingID = 1;

			itemsKind.Encoding = PdfFontEncoding.WinAnsiEncoding;
			
			childLog[0] = itemsKind;
			// The same record object is stored both in childLog and in categoryInitialized, so a
			// change made through one is seen through the other.
			categoryInitialized = itemsKind;

		}

		/// <summary>
		/// Folds six Unicode punctuation code points into their single-byte WinAnsi slots: 8216
		/// and 8217 (single quotes) become 145 and 146, 8220 and 8221 (double quotes) become 147
		/// and 148, 8211 (en dash) becomes 150 and 8212 (em dash) 151. Every other value is returned unchanged, so
		/// callers get an index below 256 only if they passed one in.
		/// </summary>
		internal override int CleanDatabase(int managerCache)
		{
			switch (managerCache)
			{
				case 8216:
					managerCache = 145;
					break;
				case 8217:
					managerCache = 146;
					break;
				case 8220:
					managerCache = 147;
					break;
				case 8221:
					managerCache = 148;
					break;
				case 8211:
					managerCache = 150;
					break;
				case 8212:
					managerCache = 151;
					break;
			}
			return managerCache;
		}

		/// <summary>
		/// Builds a new DriveAttribute bound to this instance on every call and delegates glyph
		/// creation for the code and path to it.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DeleteSelection(int managerCache, double uriCache, MivaFen.Rendering.Core.ExtensibleGraphicPath handlerInitialized)
		{
			var parent = new DriveAttribute(this);
			return parent.UnregisterClient(managerCache, handlerInitialized);
		}

		/// <summary>
		/// Returns the byte data for a character code, or null when there is none. Codes of 256 or
		/// more give null. So do codes whose name slot in lastReason is null, and names missing
		/// from the dictionary ShowDialog selected.
		/// </summary>
		internal byte[] TestReference(int managerCache)
		{
			byte[] codeBuffer = null;
			if (managerCache < 256)
			{
				String symbol = null;
				// Example: if lastReason[65] holds a name that lineAvailable maps to 33, the
				// result is sessionEnabled[33].
				symbol = lastReason[managerCache];
				if (symbol != null)
				{
					int position = 0;
					if (lineAvailable.TryGetValue(symbol, out position))
					{
						codeBuffer = sessionEnabled[position];
					}
				}
			}
			// Null is the only signal of a missing glyph, so callers have to check for it.
			return codeBuffer;
		}

		/// <summary>
		/// Linear search of lastReason for an exact string match, returning the first matching
		/// code. It returns 0 both when the name sits in slot 0 and when it is not found at all.
		/// </summary>
		internal override int IncreaseActivator(String managerCache)
		{
			int offsetCount = 0;
			for (int caseCount = 0; caseCount < lastReason.Length; caseCount++)
			{
				if (lastReason[caseCount] == managerCache)
				{
					offsetCount = caseCount;
					break;
				}
			}
			return offsetCount;
		}

		/// <summary>
		/// Static counterpart of ShowDialog plus TestReference. It picks the integer table and name
		/// map for a font, then builds a flat array of 256 triples (code, code, value), 768 ints in
		/// total.
		/// </summary>
		internal static int[] OpenAssembly(string managerCache, string[] uriCache)
		{
			// Both locals start on the first pair, and UncheckMemory maps unknown names to the
			// first branch. So an unrecognized font gets the same tables as the first name.
			int[] childStore = activeWrapper;
			int[] transformsArray = null;
			var colorCache = colorCollection;

			// As in ShowDialog, the first character is stripped before normalizing, and an empty
			// input throws here.
			managerCache = UncheckMemory(managerCache.Substring(1));
			if (managerCache == ToolbarType.UnregisterClient(42341))
			{
				childStore = activeWrapper; colorCache = colorCollection;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42360))
			{
				childStore = previousOutput; colorCache = optionsList;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42389))
			{
				childStore = firstLog; colorCache = variable;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42432))
			{
				childStore = uriInstance; colorCache = categoryDisposed;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42467))
			{
				childStore = timerDisposed; colorCache = keywordsSet;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42482))
			{
				childStore = parentWindow; colorCache = dataDisposed;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42507))
			{
				childStore = activeOutput; colorCache = sessionHeader;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42546))
			{
				childStore = generatorHeader; colorCache = colorInitialized;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42577))
			{
				childStore = uriCount; colorCache = activeFont;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42600))
			{
				childStore = lastId; colorCache = nextKeywords;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42621))
			{
				childStore = sessionList; colorCache = handlerList;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42654))
			{
				childStore = keywords; colorCache = nextCaption;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42102))
			{
				childStore = childReason; colorCache = childPropStore;
			}
			else if (managerCache == ToolbarType.UnregisterClient(42115))
			{
				childStore = uriEnabled; colorCache = nameHandle;
			}
			var length = 0.0;
			// When the selected integer table is null, the method returns null instead of an array
			// of zeros.
			if (childStore != null)
			{
				// uriCache is indexed from 0 to 255, so it must hold at least 256 entries, indexed
				// by character code.
				transformsArray = new int[256 * 3];
				for (var indexCount = 0; indexCount < 256; indexCount++)
				{
					length = 0;
					String conversionKey = uriCache[indexCount];
					if (conversionKey != null)
					{
						int destinationOption = 0;
						// A null name, or one absent from the map, leaves the value at 0 for that
						// code.
						if (colorCache.TryGetValue(conversionKey, out destinationOption))
						{
							length = childStore[destinationOption];
						}
					}
					// Example: for code 65 whose name maps to index 33 with childStore[33] equal
					// to 667, elements 195, 196 and 197 become 65, 65 and 667.
					transformsArray[3 * indexCount] = indexCount;
					transformsArray[3 * indexCount + 1] = indexCount;
					transformsArray[3 * indexCount + 2] = (int)length;
				}
			}
			// The value passes through a double and is cast back to int, so integer table entries
			// come out unchanged.
			return transformsArray;
		}

		/// <summary>
		/// Reports whether a name, after cleanup, appears exactly in any alias row of
		/// wrapperHeader. Unlike ShowDialog, it drops the first character only when the name starts
		/// with the given prefix.
		/// </summary>
		internal static bool ExtractLine(string managerCache)
		{
			if (managerCache.StartsWith(ToolbarType.UnregisterClient(1)))
			{
				managerCache = managerCache.Substring(1);
			}
			// Every occurrence of the second string is removed, not just a leading or trailing
			// one, before the row search.
			managerCache = managerCache.Replace(ToolbarType.UnregisterClient(42679), "");
			for (var dataCache = 0; dataCache < wrapperHeader.Length; dataCache++)
			{
				if (System.Array.IndexOf(wrapperHeader[dataCache], managerCache) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Normalizes a font name to a canonical one. It removes every occurrence of a fixed
		/// substring, then finds the first wrapperHeader row containing the result and returns that
		/// row's first entry. For example, input B with a row {A, B, C} yields A.
		/// </summary>
		internal static String UncheckMemory(string managerCache)
		{
			var valueCount = managerCache;
			managerCache = managerCache.Replace(ToolbarType.UnregisterClient(42679), "");

			bool dateCache = false;

			// Rows are searched in order and the search stops at the first hit, so a name listed
			// in two rows resolves to the earlier row.
			for (var eventCache = 0; eventCache < wrapperHeader.Length; eventCache++)
			{
				if (System.Array.IndexOf(wrapperHeader[eventCache], managerCache) != -1)
				{
					valueCount = wrapperHeader[eventCache][0];
					dateCache = true;
					break;
				}
			}
			// When no row matches, the fixed name that selects the first branch of ShowDialog and
			// OpenAssembly is returned. This function therefore never returns an unrecognized
			// name.
			if (!dateCache)
			{
				valueCount = ToolbarType.UnregisterClient(42341);
			}
			return valueCount;
		}
	}
}
