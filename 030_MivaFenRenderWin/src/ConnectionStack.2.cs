/*
 * Builds a static lookup from strings to small integer indices, and sets up two fields when a
 * `ConnectionStack` is constructed. The constructor lets `AddinToken` initialize first and then
 * assigns fixed values to `optionsEnabled` and `RegisterToolbar`. `UpdateDrive` builds a fresh
 * `captionMap`, with each key being the string returned by `PathAttribute.UpdateGroup` for an
 * integer argument. The indices run from 0 to 222 in the order the calls are written. Code that
 * reads `captionMap` sees no entries until `UpdateDrive` has run, and it sees a new dictionary
 * after each later run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ConnectionStack : AddinToken
  {
		/// <summary>
		/// Internal parameterless constructor, so only code in the same assembly can create an
		/// instance; all the work beyond the base constructor is the two assignments below.
		/// </summary>
		internal ConnectionStack()
			: base()
		{
			// The `base()` constructor and any field initializers run before this body, so these
			// two values replace whatever the base class or an initializer put in these members.
			this.optionsEnabled = 2048;
			this.RegisterToolbar = 256;
		}

		/// <summary>
		/// Fills `captionMap` by calling `PathAttribute.UpdateGroup` once per entry, 223 calls in
		/// all, and storing the resulting string against an index. The order of the statements
		/// matters: a later assignment with an equal key replaces an earlier one, so moving a line
		/// can change which index a string resolves to. The method takes no lock, and it publishes
		/// the new dictionary before filling it.
		/// </summary>
		private static void UpdateDrive()
		{
			// The previous dictionary is dropped rather than cleared, so a caller still holding
			// the old reference keeps reading the old entries. The field is assigned before any
			// entry is added, so if a later `UpdateGroup` call throws, or returns null (the
			// `Dictionary` indexer rejects null keys with `ArgumentNullException`), `captionMap`
			// is left visible with only the entries added before that point.
			captionMap = new Dictionary<string, int>();
			// Keys use the default string comparer, which is ordinal and case-sensitive, so a
			// lookup must match the returned text exactly. Values climb by one on each line, which
			// keeps every index from 0 to 222 assigned exactly once.
			captionMap[PathAttribute.UpdateGroup(30069)] = 0;
			captionMap[PathAttribute.UpdateGroup(30080)] = 1;
			captionMap[PathAttribute.UpdateGroup(30093)] = 2;
			captionMap[PathAttribute.UpdateGroup(30110)] = 3;
			captionMap[PathAttribute.UpdateGroup(30131)] = 4;
			captionMap[PathAttribute.UpdateGroup(30144)] = 5;
			captionMap[PathAttribute.UpdateGroup(30159)] = 6;
			captionMap[PathAttribute.UpdateGroup(30954)] = 7;
			captionMap[PathAttribute.UpdateGroup(30199)] = 8;
			captionMap[PathAttribute.UpdateGroup(30218)] = 9;
			captionMap[PathAttribute.UpdateGroup(30239)] = 10;
			captionMap[PathAttribute.UpdateGroup(30256)] = 11;
			captionMap[PathAttribute.UpdateGroup(30265)] = 12;
			captionMap[PathAttribute.UpdateGroup(30276)] = 13;
			captionMap[PathAttribute.UpdateGroup(30289)] = 14;
			captionMap[PathAttribute.UpdateGroup(30302)] = 15;
			captionMap[PathAttribute.UpdateGroup(30313)] = 16;
			captionMap[PathAttribute.UpdateGroup(30322)] = 17;
			captionMap[PathAttribute.UpdateGroup(30329)] = 18;
			captionMap[PathAttribute.UpdateGroup(30336)] = 19;
			captionMap[PathAttribute.UpdateGroup(30347)] = 20;
			captionMap[PathAttribute.UpdateGroup(30356)] = 21;
			captionMap[PathAttribute.UpdateGroup(30365)] = 22;
			captionMap[PathAttribute.UpdateGroup(30372)] = 23;
			captionMap[PathAttribute.UpdateGroup(30383)] = 24;
			captionMap[PathAttribute.UpdateGroup(30394)] = 25;
			captionMap[PathAttribute.UpdateGroup(30403)] = 26;
			captionMap[PathAttribute.UpdateGroup(30414)] = 27;
			captionMap[PathAttribute.UpdateGroup(30433)] = 28;
			captionMap[PathAttribute.UpdateGroup(30442)] = 29;
			captionMap[PathAttribute.UpdateGroup(30453)] = 30;
			captionMap[PathAttribute.UpdateGroup(30468)] = 31;
			captionMap[PathAttribute.UpdateGroup(30485)] = 32;
			captionMap[PathAttribute.UpdateGroup(30490)] = 33;
			captionMap[PathAttribute.UpdateGroup(30493)] = 34;
			captionMap[PathAttribute.UpdateGroup(30496)] = 35;
			captionMap[PathAttribute.UpdateGroup(30499)] = 36;
			captionMap[PathAttribute.UpdateGroup(30502)] = 37;
			captionMap[PathAttribute.UpdateGroup(30505)] = 38;
			captionMap[PathAttribute.UpdateGroup(30508)] = 39;
			captionMap[PathAttribute.UpdateGroup(30511)] = 40;
			captionMap[PathAttribute.UpdateGroup(30514)] = 41;
			captionMap[PathAttribute.UpdateGroup(30517)] = 42;
			captionMap[PathAttribute.UpdateGroup(30520)] = 43;
			captionMap[PathAttribute.UpdateGroup(30523)] = 44;
			captionMap[PathAttribute.UpdateGroup(30526)] = 45;
			captionMap[PathAttribute.UpdateGroup(30529)] = 46;
			captionMap[PathAttribute.UpdateGroup(30532)] = 47;
			captionMap[PathAttribute.UpdateGroup(30535)] = 48;
			captionMap[PathAttribute.UpdateGroup(30538)] = 49;
			captionMap[PathAttribute.UpdateGroup(30541)] = 50;
			captionMap[PathAttribute.UpdateGroup(30544)] = 51;
			captionMap[PathAttribute.UpdateGroup(30547)] = 52;
			captionMap[PathAttribute.UpdateGroup(30550)] = 53;
			captionMap[PathAttribute.UpdateGroup(30553)] = 54;
			captionMap[PathAttribute.UpdateGroup(30556)] = 55;
			captionMap[PathAttribute.UpdateGroup(30559)] = 56;
			captionMap[PathAttribute.UpdateGroup(30562)] = 57;
			captionMap[PathAttribute.UpdateGroup(30565)] = 58;
			captionMap[PathAttribute.UpdateGroup(30568)] = 59;
			captionMap[PathAttribute.UpdateGroup(30591)] = 60;
			captionMap[PathAttribute.UpdateGroup(30610)] = 61;
			captionMap[PathAttribute.UpdateGroup(30635)] = 62;
			captionMap[PathAttribute.UpdateGroup(30658)] = 63;
			captionMap[PathAttribute.UpdateGroup(31376)] = 64;
			captionMap[PathAttribute.UpdateGroup(30698)] = 65;
			captionMap[PathAttribute.UpdateGroup(30701)] = 66;
			captionMap[PathAttribute.UpdateGroup(30704)] = 67;
			captionMap[PathAttribute.UpdateGroup(28812)] = 68;
			captionMap[PathAttribute.UpdateGroup(30707)] = 69;
			captionMap[PathAttribute.UpdateGroup(30710)] = 70;
			captionMap[PathAttribute.UpdateGroup(29210)] = 71;
			captionMap[PathAttribute.UpdateGroup(30713)] = 72;
			captionMap[PathAttribute.UpdateGroup(30716)] = 73;
			captionMap[PathAttribute.UpdateGroup(30719)] = 74;
			captionMap[PathAttribute.UpdateGroup(30722)] = 75;
			captionMap[PathAttribute.UpdateGroup(30725)] = 76;
			captionMap[PathAttribute.UpdateGroup(30728)] = 77;
			captionMap[PathAttribute.UpdateGroup(30731)] = 78;
			captionMap[PathAttribute.UpdateGroup(30734)] = 79;
			captionMap[PathAttribute.UpdateGroup(30737)] = 80;
			captionMap[PathAttribute.UpdateGroup(30740)] = 81;
			captionMap[PathAttribute.UpdateGroup(30743)] = 82;
			captionMap[PathAttribute.UpdateGroup(30746)] = 83;
			captionMap[PathAttribute.UpdateGroup(30749)] = 84;
			captionMap[PathAttribute.UpdateGroup(30752)] = 85;
			captionMap[PathAttribute.UpdateGroup(30755)] = 86;
			captionMap[PathAttribute.UpdateGroup(30758)] = 87;
			captionMap[PathAttribute.UpdateGroup(30761)] = 88;
			captionMap[PathAttribute.UpdateGroup(30764)] = 89;
			captionMap[PathAttribute.UpdateGroup(30767)] = 90;
			captionMap[PathAttribute.UpdateGroup(30770)] = 91;
			captionMap[PathAttribute.UpdateGroup(30789)] = 92;
			captionMap[PathAttribute.UpdateGroup(30796)] = 93;
			captionMap[PathAttribute.UpdateGroup(30817)] = 94;
			// First of several lines that pass 31188. The index 95 set here lasts only until a
			// later call with the same argument returns an equal string.
			captionMap[PathAttribute.UpdateGroup(31188)] = 95;
			captionMap[PathAttribute.UpdateGroup(37162)] = 96;
			// The indexer setter overwrites instead of throwing on an existing key. If this call
			// returns the same string as the one for 95, the entry changes from 95 to 97 and the
			// dictionary's count does not grow. Index 96 stays under its own key either way.
			captionMap[PathAttribute.UpdateGroup(31188)] = 97;
			captionMap[PathAttribute.UpdateGroup(31201)] = 98;
			captionMap[PathAttribute.UpdateGroup(30909)] = 99;
			captionMap[PathAttribute.UpdateGroup(31230)] = 100;
			captionMap[PathAttribute.UpdateGroup(31311)] = 101;
			captionMap[PathAttribute.UpdateGroup(31108)] = 102;
			captionMap[PathAttribute.UpdateGroup(31121)] = 103;
			captionMap[PathAttribute.UpdateGroup(31398)] = 104;
			captionMap[PathAttribute.UpdateGroup(31328)] = 105;
			captionMap[PathAttribute.UpdateGroup(32422)] = 106;
			captionMap[PathAttribute.UpdateGroup(31029)] = 107;
			captionMap[PathAttribute.UpdateGroup(31630)] = 108;
			// Further repeats of 31188 continue the same chain. If every call returns the same
			// string, the value moves 97 → 109 → 111 → 112 as these lines run, and none of these
			// indices is reachable by lookup afterward.
			captionMap[PathAttribute.UpdateGroup(31188)] = 109;
			captionMap[PathAttribute.UpdateGroup(32535)] = 110;
			captionMap[PathAttribute.UpdateGroup(31188)] = 111;
			captionMap[PathAttribute.UpdateGroup(31188)] = 112;
			captionMap[PathAttribute.UpdateGroup(30679)] = 113;
			captionMap[PathAttribute.UpdateGroup(30178)] = 114;
			captionMap[PathAttribute.UpdateGroup(30977)] = 115;
			captionMap[PathAttribute.UpdateGroup(31255)] = 116;
			// The next repeat of 31188. Under the same condition, the entry that held 112 now
			// holds 117.
			captionMap[PathAttribute.UpdateGroup(31188)] = 117;
			captionMap[PathAttribute.UpdateGroup(31095)] = 118;
			captionMap[PathAttribute.UpdateGroup(31563)] = 119;
			captionMap[PathAttribute.UpdateGroup(31419)] = 120;
			captionMap[PathAttribute.UpdateGroup(31783)] = 121;
			captionMap[PathAttribute.UpdateGroup(32887)] = 122;
			captionMap[PathAttribute.UpdateGroup(31056)] = 123;
			captionMap[PathAttribute.UpdateGroup(31708)] = 124;
			// Last line passing 31188. If all seven calls return one string, the final value for
			// that key is 125. Indices 95, 97, 109, 111, 112 and 117 then have no key that maps to
			// them, even though they appear in the sequence.
			captionMap[PathAttribute.UpdateGroup(31188)] = 125;
			captionMap[PathAttribute.UpdateGroup(33000)] = 126;
			captionMap[PathAttribute.UpdateGroup(32516)] = 127;
			captionMap[PathAttribute.UpdateGroup(30838)] = 128;
			captionMap[PathAttribute.UpdateGroup(30859)] = 129;
			captionMap[PathAttribute.UpdateGroup(30868)] = 130;
			captionMap[PathAttribute.UpdateGroup(30937)] = 131;
			captionMap[PathAttribute.UpdateGroup(30902)] = 132;
			captionMap[PathAttribute.UpdateGroup(31888)] = 133;
			captionMap[PathAttribute.UpdateGroup(30922)] = 134;
			captionMap[PathAttribute.UpdateGroup(31473)] = 135;
			captionMap[PathAttribute.UpdateGroup(32064)] = 136;
			captionMap[PathAttribute.UpdateGroup(31581)] = 137;
			captionMap[PathAttribute.UpdateGroup(31002)] = 138;
			captionMap[PathAttribute.UpdateGroup(31757)] = 139;
			// 30276 was already passed for index 13. If both calls return equal strings, this line
			// replaces 13 with 140, and no key is left that looks up to 13.
			captionMap[PathAttribute.UpdateGroup(30276)] = 140;
			captionMap[PathAttribute.UpdateGroup(31981)] = 141;
			captionMap[PathAttribute.UpdateGroup(31430)] = 142;
			captionMap[PathAttribute.UpdateGroup(31907)] = 143;
			captionMap[PathAttribute.UpdateGroup(31824)] = 144;
			captionMap[PathAttribute.UpdateGroup(31958)] = 145;
			captionMap[PathAttribute.UpdateGroup(32037)] = 146;
			captionMap[PathAttribute.UpdateGroup(31387)] = 147;
			captionMap[PathAttribute.UpdateGroup(31778)] = 148;
			captionMap[PathAttribute.UpdateGroup(31169)] = 149;
			captionMap[PathAttribute.UpdateGroup(31140)] = 150;
			captionMap[PathAttribute.UpdateGroup(31499)] = 151;
			captionMap[PathAttribute.UpdateGroup(31734)] = 152;
			captionMap[PathAttribute.UpdateGroup(31635)] = 153;
			captionMap[PathAttribute.UpdateGroup(31282)] = 154;
			captionMap[PathAttribute.UpdateGroup(31854)] = 155;
			captionMap[PathAttribute.UpdateGroup(31809)] = 156;
			captionMap[PathAttribute.UpdateGroup(31931)] = 157;
			captionMap[PathAttribute.UpdateGroup(31351)] = 158;
			captionMap[PathAttribute.UpdateGroup(32138)] = 159;
			captionMap[PathAttribute.UpdateGroup(32083)] = 160;
			captionMap[PathAttribute.UpdateGroup(32096)] = 161;
			captionMap[PathAttribute.UpdateGroup(32162)] = 162;
			captionMap[PathAttribute.UpdateGroup(32119)] = 163;
			captionMap[PathAttribute.UpdateGroup(32151)] = 164;
			captionMap[PathAttribute.UpdateGroup(31576)] = 165;
			captionMap[PathAttribute.UpdateGroup(32175)] = 166;
			captionMap[PathAttribute.UpdateGroup(32247)] = 167;
			captionMap[PathAttribute.UpdateGroup(32192)] = 168;
			captionMap[PathAttribute.UpdateGroup(32205)] = 169;
			captionMap[PathAttribute.UpdateGroup(32228)] = 170;
			captionMap[PathAttribute.UpdateGroup(32315)] = 171;
			captionMap[PathAttribute.UpdateGroup(32260)] = 172;
			captionMap[PathAttribute.UpdateGroup(32273)] = 173;
			captionMap[PathAttribute.UpdateGroup(32296)] = 174;
			captionMap[PathAttribute.UpdateGroup(31802)] = 175;
			captionMap[PathAttribute.UpdateGroup(32328)] = 176;
			captionMap[PathAttribute.UpdateGroup(32396)] = 177;
			captionMap[PathAttribute.UpdateGroup(32341)] = 178;
			captionMap[PathAttribute.UpdateGroup(32354)] = 179;
			captionMap[PathAttribute.UpdateGroup(32409)] = 180;
			captionMap[PathAttribute.UpdateGroup(32377)] = 181;
			captionMap[PathAttribute.UpdateGroup(32020)] = 182;
			captionMap[PathAttribute.UpdateGroup(31617)] = 183;
			captionMap[PathAttribute.UpdateGroup(32490)] = 184;
			captionMap[PathAttribute.UpdateGroup(32435)] = 185;
			captionMap[PathAttribute.UpdateGroup(32448)] = 186;
			captionMap[PathAttribute.UpdateGroup(32471)] = 187;
			captionMap[PathAttribute.UpdateGroup(32503)] = 188;
			captionMap[PathAttribute.UpdateGroup(31843)] = 189;
			captionMap[PathAttribute.UpdateGroup(31713)] = 190;
			captionMap[PathAttribute.UpdateGroup(32603)] = 191;
			captionMap[PathAttribute.UpdateGroup(32548)] = 192;
			captionMap[PathAttribute.UpdateGroup(32561)] = 193;
			captionMap[PathAttribute.UpdateGroup(32627)] = 194;
			captionMap[PathAttribute.UpdateGroup(32584)] = 195;
			captionMap[PathAttribute.UpdateGroup(32616)] = 196;
			captionMap[PathAttribute.UpdateGroup(31660)] = 197;
			captionMap[PathAttribute.UpdateGroup(32640)] = 198;
			captionMap[PathAttribute.UpdateGroup(32712)] = 199;
			captionMap[PathAttribute.UpdateGroup(32657)] = 200;
			captionMap[PathAttribute.UpdateGroup(32670)] = 201;
			captionMap[PathAttribute.UpdateGroup(32693)] = 202;
			captionMap[PathAttribute.UpdateGroup(32780)] = 203;
			captionMap[PathAttribute.UpdateGroup(32725)] = 204;
			captionMap[PathAttribute.UpdateGroup(32738)] = 205;
			captionMap[PathAttribute.UpdateGroup(32761)] = 206;
			captionMap[PathAttribute.UpdateGroup(32013)] = 207;
			captionMap[PathAttribute.UpdateGroup(32793)] = 208;
			captionMap[PathAttribute.UpdateGroup(32861)] = 209;
			captionMap[PathAttribute.UpdateGroup(32806)] = 210;
			captionMap[PathAttribute.UpdateGroup(32819)] = 211;
			captionMap[PathAttribute.UpdateGroup(32874)] = 212;
			captionMap[PathAttribute.UpdateGroup(32842)] = 213;
			captionMap[PathAttribute.UpdateGroup(31875)] = 214;
			captionMap[PathAttribute.UpdateGroup(31695)] = 215;
			captionMap[PathAttribute.UpdateGroup(32955)] = 216;
			captionMap[PathAttribute.UpdateGroup(32900)] = 217;
			captionMap[PathAttribute.UpdateGroup(32913)] = 218;
			captionMap[PathAttribute.UpdateGroup(32936)] = 219;
			captionMap[PathAttribute.UpdateGroup(32968)] = 220;
			captionMap[PathAttribute.UpdateGroup(31920)] = 221;
			// Final entry, giving the highest index, 222. There are 223 assignments, so `Count` is
			// at most 223. If the repeated arguments return equal strings (six extra calls with
			// 31188 and one extra with 30276), the count drops to 216. Distinct arguments that
			// happen to return equal strings would lower it further.
			captionMap[PathAttribute.UpdateGroup(32981)] = 222;
		}
  }
}
