/*
 * Resolves a name string to a fixed set of built-in lookup tables and turns character codes into
 * the data stored for them. InsertPage is the common entry step: it reduces a name to the head of
 * its group in urlLength, or to a default name when no group matches. UpdateReference uses that
 * result to pick a pair of shared tables, a name-to-index dictionary and an indexed byte-array
 * table, and stores the pair in instance fields that ConnectPath later reads. NavigateToolbar does
 * the same resolution statically and returns an integer value for each of 256 codes. OpenRegistry
 * fills one of these dictionaries and must run before any branch that uses keywordsPosition does a
 * lookup.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DriveContext : RegistryCollection
	{
		/// <summary>
		/// Rebuilds the keywordsPosition dictionary from scratch, mapping each name from
		/// XmlFileSet.ShowForm to a position from 0 to 222. UpdateReference and NavigateToolbar
		/// both select this dictionary for one name, so this method must run first; otherwise the
		/// later TryGetValue call on that branch meets a null dictionary.
		/// </summary>
		private static void OpenRegistry ()
		{
			// Creating a new dictionary instead of adding to the old one means a second call does
			// not keep stale entries, and a repeated key cannot cause an add-time exception.
			keywordsPosition = new Dictionary<string, int> ();
			keywordsPosition [XmlFileSet.ShowForm (30922)] = 0;
			keywordsPosition [XmlFileSet.ShowForm (30933)] = 1;
			keywordsPosition [XmlFileSet.ShowForm (30946)] = 2;
			keywordsPosition [XmlFileSet.ShowForm (30963)] = 3;
			keywordsPosition [XmlFileSet.ShowForm (30984)] = 4;
			keywordsPosition [XmlFileSet.ShowForm (30997)] = 5;
			keywordsPosition [XmlFileSet.ShowForm (31012)] = 6;
			keywordsPosition [XmlFileSet.ShowForm (31807)] = 7;
			keywordsPosition [XmlFileSet.ShowForm (31052)] = 8;
			keywordsPosition [XmlFileSet.ShowForm (31071)] = 9;
			keywordsPosition [XmlFileSet.ShowForm (31092)] = 10;
			keywordsPosition [XmlFileSet.ShowForm (31109)] = 11;
			keywordsPosition [XmlFileSet.ShowForm (31118)] = 12;
			keywordsPosition [XmlFileSet.ShowForm (31129)] = 13;
			keywordsPosition [XmlFileSet.ShowForm (31142)] = 14;
			keywordsPosition [XmlFileSet.ShowForm (31155)] = 15;
			keywordsPosition [XmlFileSet.ShowForm (31166)] = 16;
			keywordsPosition [XmlFileSet.ShowForm (31175)] = 17;
			keywordsPosition [XmlFileSet.ShowForm (31182)] = 18;
			keywordsPosition [XmlFileSet.ShowForm (31189)] = 19;
			keywordsPosition [XmlFileSet.ShowForm (31200)] = 20;
			keywordsPosition [XmlFileSet.ShowForm (31209)] = 21;
			keywordsPosition [XmlFileSet.ShowForm (31218)] = 22;
			keywordsPosition [XmlFileSet.ShowForm (31225)] = 23;
			keywordsPosition [XmlFileSet.ShowForm (31236)] = 24;
			keywordsPosition [XmlFileSet.ShowForm (31247)] = 25;
			keywordsPosition [XmlFileSet.ShowForm (31256)] = 26;
			keywordsPosition [XmlFileSet.ShowForm (31267)] = 27;
			keywordsPosition [XmlFileSet.ShowForm (31286)] = 28;
			keywordsPosition [XmlFileSet.ShowForm (31295)] = 29;
			keywordsPosition [XmlFileSet.ShowForm (31306)] = 30;
			keywordsPosition [XmlFileSet.ShowForm (31321)] = 31;
			keywordsPosition [XmlFileSet.ShowForm (31338)] = 32;
			keywordsPosition [XmlFileSet.ShowForm (31343)] = 33;
			keywordsPosition [XmlFileSet.ShowForm (31346)] = 34;
			keywordsPosition [XmlFileSet.ShowForm (31349)] = 35;
			keywordsPosition [XmlFileSet.ShowForm (31352)] = 36;
			keywordsPosition [XmlFileSet.ShowForm (31355)] = 37;
			keywordsPosition [XmlFileSet.ShowForm (31358)] = 38;
			keywordsPosition [XmlFileSet.ShowForm (31361)] = 39;
			keywordsPosition [XmlFileSet.ShowForm (166)] = 40;
			keywordsPosition [XmlFileSet.ShowForm (31364)] = 41;
			keywordsPosition [XmlFileSet.ShowForm (31367)] = 42;
			keywordsPosition [XmlFileSet.ShowForm (31370)] = 43;
			keywordsPosition [XmlFileSet.ShowForm (31373)] = 44;
			keywordsPosition [XmlFileSet.ShowForm (31376)] = 45;
			keywordsPosition [XmlFileSet.ShowForm (31379)] = 46;
			keywordsPosition [XmlFileSet.ShowForm (31382)] = 47;
			keywordsPosition [XmlFileSet.ShowForm (31385)] = 48;
			keywordsPosition [XmlFileSet.ShowForm (31388)] = 49;
			keywordsPosition [XmlFileSet.ShowForm (31391)] = 50;
			keywordsPosition [XmlFileSet.ShowForm (31394)] = 51;
			keywordsPosition [XmlFileSet.ShowForm (31397)] = 52;
			keywordsPosition [XmlFileSet.ShowForm (31400)] = 53;
			keywordsPosition [XmlFileSet.ShowForm (163)] = 54;
			keywordsPosition [XmlFileSet.ShowForm (31403)] = 55;
			keywordsPosition [XmlFileSet.ShowForm (31406)] = 56;
			keywordsPosition [XmlFileSet.ShowForm (31409)] = 57;
			keywordsPosition [XmlFileSet.ShowForm (31412)] = 58;
			keywordsPosition [XmlFileSet.ShowForm (31415)] = 59;
			keywordsPosition [XmlFileSet.ShowForm (31438)] = 60;
			keywordsPosition [XmlFileSet.ShowForm (31457)] = 61;
			keywordsPosition [XmlFileSet.ShowForm (31482)] = 62;
			keywordsPosition [XmlFileSet.ShowForm (31505)] = 63;
			keywordsPosition [XmlFileSet.ShowForm (32229)] = 64;
			keywordsPosition [XmlFileSet.ShowForm (31545)] = 65;
			keywordsPosition [XmlFileSet.ShowForm (31548)] = 66;
			keywordsPosition [XmlFileSet.ShowForm (31551)] = 67;
			keywordsPosition [XmlFileSet.ShowForm (31554)] = 68;
			keywordsPosition [XmlFileSet.ShowForm (31557)] = 69;
			keywordsPosition [XmlFileSet.ShowForm (31560)] = 70;
			keywordsPosition [XmlFileSet.ShowForm (31563)] = 71;
			keywordsPosition [XmlFileSet.ShowForm (31566)] = 72;
			keywordsPosition [XmlFileSet.ShowForm (31569)] = 73;
			keywordsPosition [XmlFileSet.ShowForm (31572)] = 74;
			keywordsPosition [XmlFileSet.ShowForm (31575)] = 75;
			keywordsPosition [XmlFileSet.ShowForm (31578)] = 76;
			keywordsPosition [XmlFileSet.ShowForm (31581)] = 77;
			keywordsPosition [XmlFileSet.ShowForm (31584)] = 78;
			keywordsPosition [XmlFileSet.ShowForm (31587)] = 79;
			keywordsPosition [XmlFileSet.ShowForm (31590)] = 80;
			keywordsPosition [XmlFileSet.ShowForm (31593)] = 81;
			keywordsPosition [XmlFileSet.ShowForm (31596)] = 82;
			keywordsPosition [XmlFileSet.ShowForm (31599)] = 83;
			keywordsPosition [XmlFileSet.ShowForm (31602)] = 84;
			keywordsPosition [XmlFileSet.ShowForm (31605)] = 85;
			keywordsPosition [XmlFileSet.ShowForm (31608)] = 86;
			keywordsPosition [XmlFileSet.ShowForm (31611)] = 87;
			keywordsPosition [XmlFileSet.ShowForm (31614)] = 88;
			keywordsPosition [XmlFileSet.ShowForm (31617)] = 89;
			keywordsPosition [XmlFileSet.ShowForm (31620)] = 90;
			keywordsPosition [XmlFileSet.ShowForm (31623)] = 91;
			keywordsPosition [XmlFileSet.ShowForm (31642)] = 92;
			keywordsPosition [XmlFileSet.ShowForm (31649)] = 93;
			keywordsPosition [XmlFileSet.ShowForm (31670)] = 94;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 95;
			keywordsPosition [XmlFileSet.ShowForm (38015)] = 96;
			// 32041 was already given position 95 and is set again below. Indexer assignment
			// overwrites instead of throwing, so when ShowForm returns the same string for the
			// same argument, the key keeps only the last position written (125).
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 97;
			keywordsPosition [XmlFileSet.ShowForm (32054)] = 98;
			keywordsPosition [XmlFileSet.ShowForm (31762)] = 99;
			keywordsPosition [XmlFileSet.ShowForm (32083)] = 100;
			keywordsPosition [XmlFileSet.ShowForm (32164)] = 101;
			keywordsPosition [XmlFileSet.ShowForm (31961)] = 102;
			keywordsPosition [XmlFileSet.ShowForm (31974)] = 103;
			keywordsPosition [XmlFileSet.ShowForm (32251)] = 104;
			keywordsPosition [XmlFileSet.ShowForm (32181)] = 105;
			keywordsPosition [XmlFileSet.ShowForm (33275)] = 106;
			keywordsPosition [XmlFileSet.ShowForm (31882)] = 107;
			keywordsPosition [XmlFileSet.ShowForm (32483)] = 108;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 109;
			keywordsPosition [XmlFileSet.ShowForm (33388)] = 110;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 111;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 112;
			keywordsPosition [XmlFileSet.ShowForm (31526)] = 113;
			keywordsPosition [XmlFileSet.ShowForm (31031)] = 114;
			keywordsPosition [XmlFileSet.ShowForm (31830)] = 115;
			keywordsPosition [XmlFileSet.ShowForm (32108)] = 116;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 117;
			keywordsPosition [XmlFileSet.ShowForm (31948)] = 118;
			keywordsPosition [XmlFileSet.ShowForm (32416)] = 119;
			keywordsPosition [XmlFileSet.ShowForm (32272)] = 120;
			keywordsPosition [XmlFileSet.ShowForm (32636)] = 121;
			keywordsPosition [XmlFileSet.ShowForm (33740)] = 122;
			keywordsPosition [XmlFileSet.ShowForm (31909)] = 123;
			keywordsPosition [XmlFileSet.ShowForm (32561)] = 124;
			keywordsPosition [XmlFileSet.ShowForm (32041)] = 125;
			keywordsPosition [XmlFileSet.ShowForm (33853)] = 126;
			keywordsPosition [XmlFileSet.ShowForm (33369)] = 127;
			keywordsPosition [XmlFileSet.ShowForm (31691)] = 128;
			keywordsPosition [XmlFileSet.ShowForm (31712)] = 129;
			keywordsPosition [XmlFileSet.ShowForm (31721)] = 130;
			keywordsPosition [XmlFileSet.ShowForm (31790)] = 131;
			keywordsPosition [XmlFileSet.ShowForm (31755)] = 132;
			keywordsPosition [XmlFileSet.ShowForm (32741)] = 133;
			keywordsPosition [XmlFileSet.ShowForm (31775)] = 134;
			keywordsPosition [XmlFileSet.ShowForm (32326)] = 135;
			keywordsPosition [XmlFileSet.ShowForm (32917)] = 136;
			keywordsPosition [XmlFileSet.ShowForm (32434)] = 137;
			keywordsPosition [XmlFileSet.ShowForm (31855)] = 138;
			keywordsPosition [XmlFileSet.ShowForm (32610)] = 139;
			// 31129 was already mapped to 13. As with the other repeats, this later assignment
			// replaces that value, so the key ends up with position 140.
			keywordsPosition [XmlFileSet.ShowForm (31129)] = 140;
			keywordsPosition [XmlFileSet.ShowForm (32834)] = 141;
			keywordsPosition [XmlFileSet.ShowForm (32283)] = 142;
			keywordsPosition [XmlFileSet.ShowForm (32760)] = 143;
			keywordsPosition [XmlFileSet.ShowForm (32677)] = 144;
			keywordsPosition [XmlFileSet.ShowForm (32811)] = 145;
			keywordsPosition [XmlFileSet.ShowForm (32890)] = 146;
			keywordsPosition [XmlFileSet.ShowForm (32240)] = 147;
			keywordsPosition [XmlFileSet.ShowForm (32631)] = 148;
			keywordsPosition [XmlFileSet.ShowForm (32022)] = 149;
			keywordsPosition [XmlFileSet.ShowForm (31993)] = 150;
			keywordsPosition [XmlFileSet.ShowForm (32352)] = 151;
			keywordsPosition [XmlFileSet.ShowForm (32587)] = 152;
			keywordsPosition [XmlFileSet.ShowForm (32488)] = 153;
			keywordsPosition [XmlFileSet.ShowForm (32135)] = 154;
			keywordsPosition [XmlFileSet.ShowForm (32707)] = 155;
			keywordsPosition [XmlFileSet.ShowForm (32662)] = 156;
			keywordsPosition [XmlFileSet.ShowForm (32784)] = 157;
			keywordsPosition [XmlFileSet.ShowForm (32204)] = 158;
			keywordsPosition [XmlFileSet.ShowForm (32991)] = 159;
			keywordsPosition [XmlFileSet.ShowForm (32936)] = 160;
			keywordsPosition [XmlFileSet.ShowForm (32949)] = 161;
			keywordsPosition [XmlFileSet.ShowForm (33015)] = 162;
			keywordsPosition [XmlFileSet.ShowForm (32972)] = 163;
			keywordsPosition [XmlFileSet.ShowForm (33004)] = 164;
			keywordsPosition [XmlFileSet.ShowForm (32429)] = 165;
			keywordsPosition [XmlFileSet.ShowForm (33028)] = 166;
			keywordsPosition [XmlFileSet.ShowForm (33100)] = 167;
			keywordsPosition [XmlFileSet.ShowForm (33045)] = 168;
			keywordsPosition [XmlFileSet.ShowForm (33058)] = 169;
			keywordsPosition [XmlFileSet.ShowForm (33081)] = 170;
			keywordsPosition [XmlFileSet.ShowForm (33168)] = 171;
			keywordsPosition [XmlFileSet.ShowForm (33113)] = 172;
			keywordsPosition [XmlFileSet.ShowForm (33126)] = 173;
			keywordsPosition [XmlFileSet.ShowForm (33149)] = 174;
			keywordsPosition [XmlFileSet.ShowForm (32655)] = 175;
			keywordsPosition [XmlFileSet.ShowForm (33181)] = 176;
			keywordsPosition [XmlFileSet.ShowForm (33249)] = 177;
			keywordsPosition [XmlFileSet.ShowForm (33194)] = 178;
			keywordsPosition [XmlFileSet.ShowForm (33207)] = 179;
			keywordsPosition [XmlFileSet.ShowForm (33262)] = 180;
			keywordsPosition [XmlFileSet.ShowForm (33230)] = 181;
			keywordsPosition [XmlFileSet.ShowForm (32873)] = 182;
			keywordsPosition [XmlFileSet.ShowForm (32470)] = 183;
			keywordsPosition [XmlFileSet.ShowForm (33343)] = 184;
			keywordsPosition [XmlFileSet.ShowForm (33288)] = 185;
			keywordsPosition [XmlFileSet.ShowForm (33301)] = 186;
			keywordsPosition [XmlFileSet.ShowForm (33324)] = 187;
			keywordsPosition [XmlFileSet.ShowForm (33356)] = 188;
			keywordsPosition [XmlFileSet.ShowForm (32696)] = 189;
			keywordsPosition [XmlFileSet.ShowForm (32566)] = 190;
			keywordsPosition [XmlFileSet.ShowForm (33456)] = 191;
			keywordsPosition [XmlFileSet.ShowForm (33401)] = 192;
			keywordsPosition [XmlFileSet.ShowForm (33414)] = 193;
			keywordsPosition [XmlFileSet.ShowForm (33480)] = 194;
			keywordsPosition [XmlFileSet.ShowForm (33437)] = 195;
			keywordsPosition [XmlFileSet.ShowForm (33469)] = 196;
			keywordsPosition [XmlFileSet.ShowForm (32513)] = 197;
			keywordsPosition [XmlFileSet.ShowForm (33493)] = 198;
			keywordsPosition [XmlFileSet.ShowForm (33565)] = 199;
			keywordsPosition [XmlFileSet.ShowForm (33510)] = 200;
			keywordsPosition [XmlFileSet.ShowForm (33523)] = 201;
			keywordsPosition [XmlFileSet.ShowForm (33546)] = 202;
			keywordsPosition [XmlFileSet.ShowForm (33633)] = 203;
			keywordsPosition [XmlFileSet.ShowForm (33578)] = 204;
			keywordsPosition [XmlFileSet.ShowForm (33591)] = 205;
			keywordsPosition [XmlFileSet.ShowForm (33614)] = 206;
			keywordsPosition [XmlFileSet.ShowForm (32866)] = 207;
			keywordsPosition [XmlFileSet.ShowForm (33646)] = 208;
			keywordsPosition [XmlFileSet.ShowForm (33714)] = 209;
			keywordsPosition [XmlFileSet.ShowForm (33659)] = 210;
			keywordsPosition [XmlFileSet.ShowForm (33672)] = 211;
			keywordsPosition [XmlFileSet.ShowForm (33727)] = 212;
			keywordsPosition [XmlFileSet.ShowForm (33695)] = 213;
			keywordsPosition [XmlFileSet.ShowForm (32728)] = 214;
			keywordsPosition [XmlFileSet.ShowForm (32548)] = 215;
			keywordsPosition [XmlFileSet.ShowForm (33808)] = 216;
			keywordsPosition [XmlFileSet.ShowForm (33753)] = 217;
			keywordsPosition [XmlFileSet.ShowForm (33766)] = 218;
			keywordsPosition [XmlFileSet.ShowForm (33789)] = 219;
			keywordsPosition [XmlFileSet.ShowForm (33821)] = 220;
			keywordsPosition [XmlFileSet.ShowForm (32773)] = 221;
			keywordsPosition [XmlFileSet.ShowForm (33834)] = 222;
		}
		
		/// <summary>
		/// Returns the one-element encoding table that UpdateReference builds. Until
		/// UpdateReference has run on this instance, the array holds whatever childUrl was set to
		/// before, which this file does not set.
		/// </summary>
		internal override OtfEncodingRecordTable[] OpenProcess
		{
			get {
				return childUrl;
			}
		}

		/// <summary>
		/// Selects the lookup tables used by ConnectPath for this instance and installs a single
		/// encoding record. The input must be at least one character long, because Substring(1)
		/// throws on an empty string; the first character is dropped whatever it is. When the
		/// resolved name matches none of the branches, the table fields keep their previous values,
		/// but the bounding box and encoding record below are still reset.
		/// </summary>
		internal void UpdateReference (string windowList)
		{
			windowList = windowList.Substring (1);
			// Normalizing here means an alias or an unknown name never reaches the comparisons
			// below. For example, a name in some urlLength group becomes that group's first entry,
			// and an unmatched name becomes the ShowForm(42341) default, which the first branch
			// handles.
			windowList = InsertPage (windowList);
			// Each branch pairs a name-to-index dictionary (syncObjectInitialized) with an indexed
			// byte-array table (userDataAvailable). ConnectPath relies on an index from the
			// dictionary being valid in the paired table, so a branch must always set both fields
			// together.
			if (windowList == XmlFileSet.ShowForm (42341)) {
				syncObjectInitialized = rootOptions;
				userDataAvailable = reasonHandle;
			} else if (windowList == XmlFileSet.ShowForm (42360)) {
				syncObjectInitialized = colorHandle;
				userDataAvailable = urlPosition;
			} else if (windowList == XmlFileSet.ShowForm (42389)) {
				syncObjectInitialized = colorInstance;
				userDataAvailable = lastKeywords;
			} else if (windowList == XmlFileSet.ShowForm (42432)) {
				syncObjectInitialized = propStore;
				userDataAvailable = firstFilter;
			} else if (windowList == XmlFileSet.ShowForm (42467)) {
				syncObjectInitialized = previousPath;
				userDataAvailable = parentLine;
			} else if (windowList == XmlFileSet.ShowForm (42482)) {
				syncObjectInitialized = filterToken;
				userDataAvailable = nodeMap;
			} else if (windowList == XmlFileSet.ShowForm (42507)) {
				syncObjectInitialized = cancelToken;
				userDataAvailable = parentWrapper;
			} else if (windowList == XmlFileSet.ShowForm (42546)) {
				syncObjectInitialized = keywordsPosition;
				userDataAvailable = previousGenerator;
			} else if (windowList == XmlFileSet.ShowForm (42577)) {
				syncObjectInitialized = logSet;
				userDataAvailable = previousContainer;
			} else if (windowList == XmlFileSet.ShowForm (42600)) {
				syncObjectInitialized = firstQuery;
				userDataAvailable = parentNames;
			} else if (windowList == XmlFileSet.ShowForm (42621)) {
				syncObjectInitialized = handler;
				userDataAvailable = filterAvailable;
			} else if (windowList == XmlFileSet.ShowForm (42654)) {
				syncObjectInitialized = childFont;
				userDataAvailable = nodeHandle;
			} else if (windowList == XmlFileSet.ShowForm (42102)) {
				// These last two branches also set BuildDirectory to 4 and store the resolved name
				// in InsertEditor. The other twelve branches leave both members unchanged, so a
				// value set by an earlier call can persist.
				syncObjectInitialized = filterSet;
				userDataAvailable = keywordsID;
				BuildDirectory = 4;
				InsertEditor = XmlFileSet.ShowForm (42102);
			} else if (windowList == XmlFileSet.ShowForm (42115)) {
				syncObjectInitialized = currentSession;
				userDataAvailable = nextUri;
				BuildDirectory = 4;
				InsertEditor = XmlFileSet.ShowForm (42115);
			}
			// Runs after the branch chain on every call, so each call replaces the bounding box
			// and the encoding table even when no branch matched.
			lockInitialized = new BoundingBox (0, 0, 1, 1);
			childUrl = new OtfEncodingRecordTable [1];
			OtfEncodingRecordTable encodingRecord = new OtfEncodingRecordTable ();
			// In the OpenType cmap scheme, platform 3 with encoding 1 is the Windows Unicode (BMP)
			// pairing, which fits the PdfFontEncoding.Unicode set just below.
			encodingRecord.PlatformID = 3;
			encodingRecord.EncodingID = 1;
			encodingRecord.Encoding = PdfFontEncoding.Unicode;
			childUrl [0] = encodingRecord;
			// parentContainer and childUrl[0] refer to the same record object, so a later change
			// made through either one is visible through the other.
			parentContainer = encodingRecord;
		}
		
		/// <summary>
		/// Maps six specific code points to single-byte values and passes every other value through
		/// unchanged. For example, 0x2019 becomes 0x92, while 0x41 comes back as 0x41. This lets
		/// such codes pass the below-256 check in ConnectPath.
		/// </summary>
		internal override int RebuildReference (int windowList)
		{
			if (windowList == 0x2013) {
				windowList = 0x96;
			} else if (windowList == 0x2014) {
				windowList = 0x97;
			} else if (windowList == 0x2018) {
				windowList = 0x91;
			} else if (windowList == 0x2019) {
				windowList = 0x92;
			} else if (windowList == 0x201c) {
				windowList = 0x93;
			} else if (windowList == 0x201d) {
				windowList = 0x94;
			}
			return windowList;
		}
		
		/// <summary>
		/// Builds a new AspectSet around this context on each call and hands it the code and path.
		/// The result therefore depends on the tables UpdateReference selected for this instance at
		/// the time of the call.
		/// </summary>
		protected override GlyphDefinition DeployPackage (int windowList, double keywordsInstance, ExtensibleGraphicPath log)
		{
			AspectSet backup = new AspectSet (this);
			return backup.ShowForm (windowList, log);
		}
		
		/// <summary>
		/// Turns a character code into its stored byte array in three steps: code to name through
		/// nodeDisposed, name to index through syncObjectInitialized, then index to entry in
		/// userDataAvailable. It returns null when the code is 256 or more, when the slot holds no
		/// name, or when the name is not in the selected dictionary. Callers must pass a
		/// non-negative code, because only the upper bound is checked before the array access.
		/// </summary>
		internal byte[] ConnectPath(int windowList)
        {
            byte[] encodingArray = null;

            if (windowList < 256)
            {
                string windowName = null;
                windowName = nodeDisposed[windowList];
                if (windowName != null)
                {
                    int order = 0;
                    // syncObjectInitialized and userDataAvailable are the pair chosen by
                    // UpdateReference, so that method must have run on this instance first.
                    if (syncObjectInitialized.TryGetValue(windowName, out order))
                    {
                        encodingArray = userDataAvailable[order];
                    }
                }
            }
            return encodingArray;
        }

        /// <summary>
        /// Reverse of the first step of ConnectPath: returns the first index in nodeDisposed whose
        /// entry equals the name, using ordinal string equality. A name that is not found also
        /// returns 0, so a miss cannot be told apart from a match at index 0.
        /// </summary>
        internal override int ConnectPane(string windowName)
        {
            int windowList = 0;

            // The scan goes from the lowest index upward and stops at the first hit. If a name
            // occurs in more than one slot, the lowest index wins.
            for (int i = 0; i < nodeDisposed.Length; i++)
            {
                if (nodeDisposed[i] == windowName)
                {
                    windowList = i;
                    break;
                }
            }
            return windowList;
        }
		
		/// <summary>
		/// Static counterpart of UpdateReference. It resolves the name the same way, picks an int
		/// table and its matching dictionary, and returns 768 ints arranged as 256 triples of
		/// (code, code, value). keywordsInstance must have at least 256 entries, indexed by code.
		/// The result is null only when the chosen int table is null.
		/// </summary>
		internal static int[] NavigateToolbar (string windowList, string[] keywordsInstance)
		{
			// Both locals start with the default pair for ShowForm(42341). A resolved name that
			// matches none of the branches therefore still gets the default tables instead of
			// nulls. The local rootOptions hides the static field of the same name, which is why
			// the assignments below use the DriveContext prefix.
			int[] logCount = DriveContext.logCount;
			int[] announceView = null;
			Dictionary<string, int> rootOptions = DriveContext.rootOptions;
			// The same precondition as UpdateReference applies: the input must be non-empty, and
			// its first character is always discarded.
			windowList = windowList.Substring (1);
			windowList = InsertPage (windowList);
			if (windowList == XmlFileSet.ShowForm (42341)) {
				logCount = DriveContext.logCount;
				rootOptions = DriveContext.rootOptions;
			} else if (windowList == XmlFileSet.ShowForm (42360)) {
				logCount = DriveContext.windowAvailable;
				rootOptions = DriveContext.colorHandle;
			} else if (windowList == XmlFileSet.ShowForm (42389)) {
				logCount = DriveContext.dataPosition;
				rootOptions = DriveContext.colorInstance;
			} else if (windowList == XmlFileSet.ShowForm (42432)) {
				logCount = DriveContext.lineSet;
				rootOptions = DriveContext.propStore;
			} else if (windowList == XmlFileSet.ShowForm (42467)) {
				logCount = DriveContext.nameHeader;
				rootOptions = DriveContext.previousPath;
			} else if (windowList == XmlFileSet.ShowForm (42482)) {
				logCount = DriveContext.propStoreInitialized;
				rootOptions = DriveContext.filterToken;
			} else if (windowList == XmlFileSet.ShowForm (42507)) {
				logCount = DriveContext.fontCollection;
				rootOptions = DriveContext.cancelToken;
			} else if (windowList == XmlFileSet.ShowForm (42546)) {
				logCount = DriveContext.uriLength;
				rootOptions = DriveContext.keywordsPosition;
			} else if (windowList == XmlFileSet.ShowForm (42577)) {
				logCount = DriveContext.valuesCache;
				rootOptions = DriveContext.logSet;
			} else if (windowList == XmlFileSet.ShowForm (42600)) {
				logCount = DriveContext.colorToken;
				rootOptions = DriveContext.firstQuery;
			} else if (windowList == XmlFileSet.ShowForm (42621)) {
				logCount = DriveContext.rootUrl;
				rootOptions = DriveContext.handler;
			} else if (windowList == XmlFileSet.ShowForm (42654)) {
				logCount = DriveContext.firstReason;
				rootOptions = DriveContext.childFont;
			} else if (windowList == XmlFileSet.ShowForm (42102)) {
				logCount = DriveContext.nextQuery;
				rootOptions = DriveContext.filterSet;
			} else if (windowList == XmlFileSet.ShowForm (42115)) {
				logCount = DriveContext.dataToken;
				rootOptions = DriveContext.currentSession;
			}
			double rowLength = 0;
			// The chosen table can be null if the matching static field was never filled, and in
			// that case the method returns null rather than a partly filled array.
			if (logCount != null) {
				
				// 0x300 is 768, which is three ints for each of the 256 codes.
				announceView = new int [0x300];
				
				for (int i = 0; i < 256; i++) {
					
					rowLength = 0;
					// A null name, or a name missing from the chosen dictionary, leaves the value
					// at 0, so every code gets a triple even when there is no data for it.
					string abortCancel = keywordsInstance [i];
					
					if (abortCancel != null) {
						
						int TAG_NONE = 0;
						if (rootOptions.TryGetValue (abortCancel, out TAG_NONE)) {
							
							rowLength = logCount [TAG_NONE];
						}
					}
					
					// Triple i occupies slots 3i to 3i+2. For example, if code 65 names an entry
					// at index 10 and logCount[10] is 722, slots 195, 196 and 197 receive 65, 65
					// and 722.
					announceView [3 * i] = i;
					announceView [3 * i + 1] = i;
					announceView [3 * i + 2] = (int)rowLength;
				}
			}
			return announceView;
		}
		
		/// <summary>
		/// Reports whether a name belongs to any group in urlLength, after the same cleanup
		/// InsertPage applies. Unlike UpdateReference, it drops the first character only when the
		/// name starts with the ShowForm(1) string, so names with and without that prefix are both
		/// accepted.
		/// </summary>
		internal static bool AddDirectory (string windowList)
		{
			if (windowList.StartsWith (XmlFileSet.ShowForm (1))) {
				windowList = windowList.Substring (1);
			}
			// Replace removes every occurrence of the ShowForm(42679) string, not just the first
			// one, before the comparison.
			windowList = windowList.Replace (XmlFileSet.ShowForm (42679), "");
			// Array.IndexOf compares whole entries, so a name matches only if it equals some entry
			// in a group exactly; a partial overlap does not count.
			for (int i = 0; i < urlLength.Length; i++) {
				if (Array.IndexOf (urlLength [i], windowList) != -1) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Reduces a name to the first entry of the first urlLength group that contains it, after
		/// removing every occurrence of the ShowForm(42679) string. Groups are searched in order,
		/// so when a name appears in two groups, the earlier group decides the result.
		/// </summary>
		internal static string InsertPage (string windowList)
		{
			// This copy of the input is always overwritten below, either by a group head or by the
			// default. So the result is never the raw input unless the input is itself a group
			// head.
			string announceFault = windowList;
			windowList = windowList.Replace (XmlFileSet.ShowForm (42679), "");
			bool primaryFaultInfo = false;
			for (int i = 0; i < urlLength.Length; i++) {
				if (Array.IndexOf (urlLength [i], windowList) != -1) {
					announceFault = urlLength [i] [0];
					primaryFaultInfo = true;
					break;
				}
			}
			// Falling back to the ShowForm(42341) name means callers always receive a name their
			// first branch handles, so an unknown name gets the default tables instead of none.
			if (!primaryFaultInfo) {
				announceFault = XmlFileSet.ShowForm (42341);
			}
			return announceFault;
		}
	}
}
