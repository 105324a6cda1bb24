/*
 * Builds two static lookup tables that map strings to small integer indexes, one in logHandle and
 * one in sessionEnabled. Each key is the string that DomainSettings.ListControl returns for a
 * fixed integer argument. Each value is that entry's position, running from 0 to 222 in the order
 * of the assignments. RegisterSymbol and RegisterGroup pass the same arguments in the same order
 * with the same values, so the two tables end up with equal contents but remain separate
 * instances. Each method replaces its field with a new dictionary, so it has to run before any
 * code reads that field, and running it again discards what the previous call stored.
 */
using System.Collections.Generic;

using Foundation;
using AppKit;
using CoreGraphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class DirectoryType : TemplateTree
	{
		/// <summary>
		/// Fills logHandle from scratch with 223 assignments, one for each value from 0 to 222. The
		/// keys are computed at call time through DomainSettings.ListControl rather than written
		/// out, so the table's contents depend on what that method returns for each argument.
		/// Nothing here checks, trims or case-folds the strings before they are stored.
		/// </summary>
		private static void RegisterSymbol ()
		{
			// A new dictionary with the default string comparer, which compares keys ordinally and
			// case-sensitively, so two strings that differ only in letter case become two separate
			// entries. The field is assigned before any entry is added, which means the previous
			// table, if there was one, is dropped rather than merged with the new entries.
			logHandle = new Dictionary<string, int> ();
			// Entries use the indexer setter rather than Add, so assigning a key that is already
			// present overwrites its value instead of raising an exception. The value kept for any
			// key is therefore the one from its last assignment in this list.
			logHandle[DomainSettings.ListControl (30922)] = 0;
			logHandle[DomainSettings.ListControl (30933)] = 1;
			logHandle[DomainSettings.ListControl (30946)] = 2;
			logHandle[DomainSettings.ListControl (30963)] = 3;
			logHandle[DomainSettings.ListControl (30984)] = 4;
			logHandle[DomainSettings.ListControl (30997)] = 5;
			logHandle[DomainSettings.ListControl (31012)] = 6;
			// 31807 is the first argument that breaks the ascending order begun at 30922. The
			// values still rise by exactly one per statement, so an entry's index comes from its
			// position in this list, not from its argument. Inserting or moving an entry means
			// renumbering every value after it by hand.
			logHandle[DomainSettings.ListControl (31807)] = 7;
			logHandle[DomainSettings.ListControl (31052)] = 8;
			logHandle[DomainSettings.ListControl (31071)] = 9;
			logHandle[DomainSettings.ListControl (31092)] = 10;
			logHandle[DomainSettings.ListControl (31109)] = 11;
			logHandle[DomainSettings.ListControl (31118)] = 12;
			// This argument is passed again further down, paired with 140. If ListControl returns
			// the same string both times, that later assignment replaces the 13 stored here, and
			// no key maps to 13 once the method returns.
			logHandle[DomainSettings.ListControl (31129)] = 13;
			logHandle[DomainSettings.ListControl (31142)] = 14;
			logHandle[DomainSettings.ListControl (31155)] = 15;
			logHandle[DomainSettings.ListControl (31166)] = 16;
			logHandle[DomainSettings.ListControl (31175)] = 17;
			logHandle[DomainSettings.ListControl (31182)] = 18;
			logHandle[DomainSettings.ListControl (31189)] = 19;
			logHandle[DomainSettings.ListControl (31200)] = 20;
			logHandle[DomainSettings.ListControl (31209)] = 21;
			logHandle[DomainSettings.ListControl (31218)] = 22;
			logHandle[DomainSettings.ListControl (31225)] = 23;
			logHandle[DomainSettings.ListControl (31236)] = 24;
			logHandle[DomainSettings.ListControl (31247)] = 25;
			logHandle[DomainSettings.ListControl (31256)] = 26;
			logHandle[DomainSettings.ListControl (31267)] = 27;
			logHandle[DomainSettings.ListControl (31286)] = 28;
			logHandle[DomainSettings.ListControl (31295)] = 29;
			logHandle[DomainSettings.ListControl (31306)] = 30;
			logHandle[DomainSettings.ListControl (31321)] = 31;
			logHandle[DomainSettings.ListControl (31338)] = 32;
			logHandle[DomainSettings.ListControl (31343)] = 33;
			logHandle[DomainSettings.ListControl (31346)] = 34;
			logHandle[DomainSettings.ListControl (31349)] = 35;
			logHandle[DomainSettings.ListControl (31352)] = 36;
			logHandle[DomainSettings.ListControl (31355)] = 37;
			logHandle[DomainSettings.ListControl (31358)] = 38;
			logHandle[DomainSettings.ListControl (31361)] = 39;
			// The arguments 166 here and 163 for value 54 sit among arguments in the 31000s. They
			// are handled like every other entry: each literal goes to ListControl unchanged, and
			// its result is paired with the next value in sequence.
			logHandle[DomainSettings.ListControl (166)] = 40;
			logHandle[DomainSettings.ListControl (31364)] = 41;
			logHandle[DomainSettings.ListControl (31367)] = 42;
			logHandle[DomainSettings.ListControl (31370)] = 43;
			logHandle[DomainSettings.ListControl (31373)] = 44;
			logHandle[DomainSettings.ListControl (31376)] = 45;
			logHandle[DomainSettings.ListControl (31379)] = 46;
			logHandle[DomainSettings.ListControl (31382)] = 47;
			logHandle[DomainSettings.ListControl (31385)] = 48;
			logHandle[DomainSettings.ListControl (31388)] = 49;
			logHandle[DomainSettings.ListControl (31391)] = 50;
			logHandle[DomainSettings.ListControl (31394)] = 51;
			logHandle[DomainSettings.ListControl (31397)] = 52;
			logHandle[DomainSettings.ListControl (31400)] = 53;
			logHandle[DomainSettings.ListControl (163)] = 54;
			logHandle[DomainSettings.ListControl (31403)] = 55;
			logHandle[DomainSettings.ListControl (31406)] = 56;
			logHandle[DomainSettings.ListControl (31409)] = 57;
			logHandle[DomainSettings.ListControl (31412)] = 58;
			logHandle[DomainSettings.ListControl (31415)] = 59;
			logHandle[DomainSettings.ListControl (31438)] = 60;
			logHandle[DomainSettings.ListControl (31457)] = 61;
			logHandle[DomainSettings.ListControl (31482)] = 62;
			logHandle[DomainSettings.ListControl (31505)] = 63;
			// The argument jumps to 32229 between 31505 and 31545, yet the value is still the next
			// one in sequence, 64. The argument only selects the key string; the value is the
			// running index.
			logHandle[DomainSettings.ListControl (32229)] = 64;
			logHandle[DomainSettings.ListControl (31545)] = 65;
			logHandle[DomainSettings.ListControl (31548)] = 66;
			logHandle[DomainSettings.ListControl (31551)] = 67;
			logHandle[DomainSettings.ListControl (31554)] = 68;
			logHandle[DomainSettings.ListControl (31557)] = 69;
			logHandle[DomainSettings.ListControl (31560)] = 70;
			logHandle[DomainSettings.ListControl (31563)] = 71;
			logHandle[DomainSettings.ListControl (31566)] = 72;
			logHandle[DomainSettings.ListControl (31569)] = 73;
			logHandle[DomainSettings.ListControl (31572)] = 74;
			logHandle[DomainSettings.ListControl (31575)] = 75;
			logHandle[DomainSettings.ListControl (31578)] = 76;
			logHandle[DomainSettings.ListControl (31581)] = 77;
			logHandle[DomainSettings.ListControl (31584)] = 78;
			logHandle[DomainSettings.ListControl (31587)] = 79;
			logHandle[DomainSettings.ListControl (31590)] = 80;
			logHandle[DomainSettings.ListControl (31593)] = 81;
			logHandle[DomainSettings.ListControl (31596)] = 82;
			logHandle[DomainSettings.ListControl (31599)] = 83;
			logHandle[DomainSettings.ListControl (31602)] = 84;
			logHandle[DomainSettings.ListControl (31605)] = 85;
			logHandle[DomainSettings.ListControl (31608)] = 86;
			logHandle[DomainSettings.ListControl (31611)] = 87;
			logHandle[DomainSettings.ListControl (31614)] = 88;
			logHandle[DomainSettings.ListControl (31617)] = 89;
			logHandle[DomainSettings.ListControl (31620)] = 90;
			logHandle[DomainSettings.ListControl (31623)] = 91;
			logHandle[DomainSettings.ListControl (31642)] = 92;
			logHandle[DomainSettings.ListControl (31649)] = 93;
			logHandle[DomainSettings.ListControl (31670)] = 94;
			// 32041 first appears here with value 95. The same argument is passed again for values
			// 97, 109, 111, 112, 117 and 125. If ListControl returns the same string each time,
			// each of those assignments replaces the previous one and the key finishes mapped to
			// 125, so a lookup of that key never yields 95, 97, 109, 111, 112 or 117.
			logHandle[DomainSettings.ListControl (32041)] = 95;
			logHandle[DomainSettings.ListControl (38015)] = 96;
			// Trace of the repeated argument: after this statement the key holds 97. The
			// assignments for 109, 111, 112 and 117 each replace the value in turn, and the one
			// for 125 leaves it there for good.
			logHandle[DomainSettings.ListControl (32041)] = 97;
			logHandle[DomainSettings.ListControl (32054)] = 98;
			logHandle[DomainSettings.ListControl (31762)] = 99;
			logHandle[DomainSettings.ListControl (32083)] = 100;
			logHandle[DomainSettings.ListControl (32164)] = 101;
			logHandle[DomainSettings.ListControl (31961)] = 102;
			logHandle[DomainSettings.ListControl (31974)] = 103;
			logHandle[DomainSettings.ListControl (32251)] = 104;
			logHandle[DomainSettings.ListControl (32181)] = 105;
			logHandle[DomainSettings.ListControl (33275)] = 106;
			logHandle[DomainSettings.ListControl (31882)] = 107;
			logHandle[DomainSettings.ListControl (32483)] = 108;
			logHandle[DomainSettings.ListControl (32041)] = 109;
			logHandle[DomainSettings.ListControl (33388)] = 110;
			logHandle[DomainSettings.ListControl (32041)] = 111;
			logHandle[DomainSettings.ListControl (32041)] = 112;
			logHandle[DomainSettings.ListControl (31526)] = 113;
			logHandle[DomainSettings.ListControl (31031)] = 114;
			logHandle[DomainSettings.ListControl (31830)] = 115;
			logHandle[DomainSettings.ListControl (32108)] = 116;
			logHandle[DomainSettings.ListControl (32041)] = 117;
			logHandle[DomainSettings.ListControl (31948)] = 118;
			logHandle[DomainSettings.ListControl (32416)] = 119;
			logHandle[DomainSettings.ListControl (32272)] = 120;
			logHandle[DomainSettings.ListControl (32636)] = 121;
			logHandle[DomainSettings.ListControl (33740)] = 122;
			logHandle[DomainSettings.ListControl (31909)] = 123;
			logHandle[DomainSettings.ListControl (32561)] = 124;
			logHandle[DomainSettings.ListControl (32041)] = 125;
			logHandle[DomainSettings.ListControl (33853)] = 126;
			logHandle[DomainSettings.ListControl (33369)] = 127;
			// From here to the end, the arguments jump around within the 31000 to 33000 range
			// instead of rising. Each statement still adds one to the value, so the sequence of
			// values stays unbroken even where the keys look scattered.
			logHandle[DomainSettings.ListControl (31691)] = 128;
			logHandle[DomainSettings.ListControl (31712)] = 129;
			logHandle[DomainSettings.ListControl (31721)] = 130;
			logHandle[DomainSettings.ListControl (31790)] = 131;
			logHandle[DomainSettings.ListControl (31755)] = 132;
			logHandle[DomainSettings.ListControl (32741)] = 133;
			logHandle[DomainSettings.ListControl (31775)] = 134;
			logHandle[DomainSettings.ListControl (32326)] = 135;
			logHandle[DomainSettings.ListControl (32917)] = 136;
			logHandle[DomainSettings.ListControl (32434)] = 137;
			logHandle[DomainSettings.ListControl (31855)] = 138;
			logHandle[DomainSettings.ListControl (32610)] = 139;
			// Second use of 31129, first paired with 13. Under the same condition as the repeated
			// 32041 entries, this assignment changes that key's value from 13 to 140.
			logHandle[DomainSettings.ListControl (31129)] = 140;
			logHandle[DomainSettings.ListControl (32834)] = 141;
			logHandle[DomainSettings.ListControl (32283)] = 142;
			logHandle[DomainSettings.ListControl (32760)] = 143;
			logHandle[DomainSettings.ListControl (32677)] = 144;
			logHandle[DomainSettings.ListControl (32811)] = 145;
			logHandle[DomainSettings.ListControl (32890)] = 146;
			logHandle[DomainSettings.ListControl (32240)] = 147;
			logHandle[DomainSettings.ListControl (32631)] = 148;
			logHandle[DomainSettings.ListControl (32022)] = 149;
			logHandle[DomainSettings.ListControl (31993)] = 150;
			logHandle[DomainSettings.ListControl (32352)] = 151;
			logHandle[DomainSettings.ListControl (32587)] = 152;
			logHandle[DomainSettings.ListControl (32488)] = 153;
			logHandle[DomainSettings.ListControl (32135)] = 154;
			logHandle[DomainSettings.ListControl (32707)] = 155;
			logHandle[DomainSettings.ListControl (32662)] = 156;
			logHandle[DomainSettings.ListControl (32784)] = 157;
			logHandle[DomainSettings.ListControl (32204)] = 158;
			logHandle[DomainSettings.ListControl (32991)] = 159;
			logHandle[DomainSettings.ListControl (32936)] = 160;
			logHandle[DomainSettings.ListControl (32949)] = 161;
			logHandle[DomainSettings.ListControl (33015)] = 162;
			logHandle[DomainSettings.ListControl (32972)] = 163;
			logHandle[DomainSettings.ListControl (33004)] = 164;
			logHandle[DomainSettings.ListControl (32429)] = 165;
			logHandle[DomainSettings.ListControl (33028)] = 166;
			logHandle[DomainSettings.ListControl (33100)] = 167;
			logHandle[DomainSettings.ListControl (33045)] = 168;
			logHandle[DomainSettings.ListControl (33058)] = 169;
			logHandle[DomainSettings.ListControl (33081)] = 170;
			logHandle[DomainSettings.ListControl (33168)] = 171;
			logHandle[DomainSettings.ListControl (33113)] = 172;
			logHandle[DomainSettings.ListControl (33126)] = 173;
			logHandle[DomainSettings.ListControl (33149)] = 174;
			logHandle[DomainSettings.ListControl (32655)] = 175;
			logHandle[DomainSettings.ListControl (33181)] = 176;
			logHandle[DomainSettings.ListControl (33249)] = 177;
			logHandle[DomainSettings.ListControl (33194)] = 178;
			logHandle[DomainSettings.ListControl (33207)] = 179;
			logHandle[DomainSettings.ListControl (33262)] = 180;
			logHandle[DomainSettings.ListControl (33230)] = 181;
			logHandle[DomainSettings.ListControl (32873)] = 182;
			logHandle[DomainSettings.ListControl (32470)] = 183;
			logHandle[DomainSettings.ListControl (33343)] = 184;
			logHandle[DomainSettings.ListControl (33288)] = 185;
			logHandle[DomainSettings.ListControl (33301)] = 186;
			logHandle[DomainSettings.ListControl (33324)] = 187;
			logHandle[DomainSettings.ListControl (33356)] = 188;
			logHandle[DomainSettings.ListControl (32696)] = 189;
			logHandle[DomainSettings.ListControl (32566)] = 190;
			logHandle[DomainSettings.ListControl (33456)] = 191;
			logHandle[DomainSettings.ListControl (33401)] = 192;
			logHandle[DomainSettings.ListControl (33414)] = 193;
			logHandle[DomainSettings.ListControl (33480)] = 194;
			logHandle[DomainSettings.ListControl (33437)] = 195;
			logHandle[DomainSettings.ListControl (33469)] = 196;
			logHandle[DomainSettings.ListControl (32513)] = 197;
			logHandle[DomainSettings.ListControl (33493)] = 198;
			logHandle[DomainSettings.ListControl (33565)] = 199;
			logHandle[DomainSettings.ListControl (33510)] = 200;
			logHandle[DomainSettings.ListControl (33523)] = 201;
			logHandle[DomainSettings.ListControl (33546)] = 202;
			logHandle[DomainSettings.ListControl (33633)] = 203;
			logHandle[DomainSettings.ListControl (33578)] = 204;
			logHandle[DomainSettings.ListControl (33591)] = 205;
			logHandle[DomainSettings.ListControl (33614)] = 206;
			logHandle[DomainSettings.ListControl (32866)] = 207;
			logHandle[DomainSettings.ListControl (33646)] = 208;
			logHandle[DomainSettings.ListControl (33714)] = 209;
			logHandle[DomainSettings.ListControl (33659)] = 210;
			logHandle[DomainSettings.ListControl (33672)] = 211;
			logHandle[DomainSettings.ListControl (33727)] = 212;
			logHandle[DomainSettings.ListControl (33695)] = 213;
			logHandle[DomainSettings.ListControl (32728)] = 214;
			logHandle[DomainSettings.ListControl (32548)] = 215;
			logHandle[DomainSettings.ListControl (33808)] = 216;
			logHandle[DomainSettings.ListControl (33753)] = 217;
			logHandle[DomainSettings.ListControl (33766)] = 218;
			logHandle[DomainSettings.ListControl (33789)] = 219;
			logHandle[DomainSettings.ListControl (33821)] = 220;
			logHandle[DomainSettings.ListControl (32773)] = 221;
			// The last entry gives 222, the highest value in the table. If ListControl is
			// deterministic, the six repeat uses of 32041 and the one repeat of 31129 fold into
			// existing keys. The table then holds at most 216 entries, so its Count does not equal
			// the largest value plus one, and the stored values have gaps at 13, 95, 97, 109, 111,
			// 112 and 117.
			logHandle[DomainSettings.ListControl (33834)] = 222;
		}

		/// <summary>
		/// Builds sessionEnabled with the same 223 argument-and-value pairs, in the same order,
		/// that RegisterSymbol uses for logHandle. The two tables do not share an instance, so
		/// changing an entry in one leaves the other untouched. An edit meant to apply to both
		/// tables has to be made in both methods.
		/// </summary>
		private static void RegisterGroup ()
		{
			// Like logHandle, this field receives a freshly created dictionary before any entry is
			// added. A second call therefore starts from an empty table instead of adding to or
			// overwriting the old one in place.
			sessionEnabled = new Dictionary<string, int> ();
			// ListControl is called again for every argument here rather than reusing the strings
			// built for logHandle. Each table computes its own keys, and the indexer setter again
			// lets a repeated key overwrite instead of throwing.
			sessionEnabled[DomainSettings.ListControl (30922)] = 0;
			sessionEnabled[DomainSettings.ListControl (30933)] = 1;
			sessionEnabled[DomainSettings.ListControl (30946)] = 2;
			sessionEnabled[DomainSettings.ListControl (30963)] = 3;
			sessionEnabled[DomainSettings.ListControl (30984)] = 4;
			sessionEnabled[DomainSettings.ListControl (30997)] = 5;
			sessionEnabled[DomainSettings.ListControl (31012)] = 6;
			sessionEnabled[DomainSettings.ListControl (31807)] = 7;
			sessionEnabled[DomainSettings.ListControl (31052)] = 8;
			sessionEnabled[DomainSettings.ListControl (31071)] = 9;
			sessionEnabled[DomainSettings.ListControl (31092)] = 10;
			sessionEnabled[DomainSettings.ListControl (31109)] = 11;
			sessionEnabled[DomainSettings.ListControl (31118)] = 12;
			sessionEnabled[DomainSettings.ListControl (31129)] = 13;
			sessionEnabled[DomainSettings.ListControl (31142)] = 14;
			sessionEnabled[DomainSettings.ListControl (31155)] = 15;
			sessionEnabled[DomainSettings.ListControl (31166)] = 16;
			sessionEnabled[DomainSettings.ListControl (31175)] = 17;
			sessionEnabled[DomainSettings.ListControl (31182)] = 18;
			sessionEnabled[DomainSettings.ListControl (31189)] = 19;
			sessionEnabled[DomainSettings.ListControl (31200)] = 20;
			sessionEnabled[DomainSettings.ListControl (31209)] = 21;
			sessionEnabled[DomainSettings.ListControl (31218)] = 22;
			sessionEnabled[DomainSettings.ListControl (31225)] = 23;
			sessionEnabled[DomainSettings.ListControl (31236)] = 24;
			sessionEnabled[DomainSettings.ListControl (31247)] = 25;
			sessionEnabled[DomainSettings.ListControl (31256)] = 26;
			sessionEnabled[DomainSettings.ListControl (31267)] = 27;
			sessionEnabled[DomainSettings.ListControl (31286)] = 28;
			sessionEnabled[DomainSettings.ListControl (31295)] = 29;
			sessionEnabled[DomainSettings.ListControl (31306)] = 30;
			sessionEnabled[DomainSettings.ListControl (31321)] = 31;
			sessionEnabled[DomainSettings.ListControl (31338)] = 32;
			sessionEnabled[DomainSettings.ListControl (31343)] = 33;
			sessionEnabled[DomainSettings.ListControl (31346)] = 34;
			sessionEnabled[DomainSettings.ListControl (31349)] = 35;
			sessionEnabled[DomainSettings.ListControl (31352)] = 36;
			sessionEnabled[DomainSettings.ListControl (31355)] = 37;
			sessionEnabled[DomainSettings.ListControl (31358)] = 38;
			sessionEnabled[DomainSettings.ListControl (31361)] = 39;
			// 166 and, further on, 163 are paired with 40 and 54 exactly as in the other table.
			// Keeping every pair identical keeps the two tables aligned entry by entry, so a given
			// string gets the same index from either one.
			sessionEnabled[DomainSettings.ListControl (166)] = 40;
			sessionEnabled[DomainSettings.ListControl (31364)] = 41;
			sessionEnabled[DomainSettings.ListControl (31367)] = 42;
			sessionEnabled[DomainSettings.ListControl (31370)] = 43;
			sessionEnabled[DomainSettings.ListControl (31373)] = 44;
			sessionEnabled[DomainSettings.ListControl (31376)] = 45;
			sessionEnabled[DomainSettings.ListControl (31379)] = 46;
			sessionEnabled[DomainSettings.ListControl (31382)] = 47;
			sessionEnabled[DomainSettings.ListControl (31385)] = 48;
			sessionEnabled[DomainSettings.ListControl (31388)] = 49;
			sessionEnabled[DomainSettings.ListControl (31391)] = 50;
			sessionEnabled[DomainSettings.ListControl (31394)] = 51;
			sessionEnabled[DomainSettings.ListControl (31397)] = 52;
			sessionEnabled[DomainSettings.ListControl (31400)] = 53;
			sessionEnabled[DomainSettings.ListControl (163)] = 54;
			sessionEnabled[DomainSettings.ListControl (31403)] = 55;
			sessionEnabled[DomainSettings.ListControl (31406)] = 56;
			sessionEnabled[DomainSettings.ListControl (31409)] = 57;
			sessionEnabled[DomainSettings.ListControl (31412)] = 58;
			sessionEnabled[DomainSettings.ListControl (31415)] = 59;
			sessionEnabled[DomainSettings.ListControl (31438)] = 60;
			sessionEnabled[DomainSettings.ListControl (31457)] = 61;
			sessionEnabled[DomainSettings.ListControl (31482)] = 62;
			sessionEnabled[DomainSettings.ListControl (31505)] = 63;
			sessionEnabled[DomainSettings.ListControl (32229)] = 64;
			sessionEnabled[DomainSettings.ListControl (31545)] = 65;
			sessionEnabled[DomainSettings.ListControl (31548)] = 66;
			sessionEnabled[DomainSettings.ListControl (31551)] = 67;
			sessionEnabled[DomainSettings.ListControl (31554)] = 68;
			sessionEnabled[DomainSettings.ListControl (31557)] = 69;
			sessionEnabled[DomainSettings.ListControl (31560)] = 70;
			sessionEnabled[DomainSettings.ListControl (31563)] = 71;
			sessionEnabled[DomainSettings.ListControl (31566)] = 72;
			sessionEnabled[DomainSettings.ListControl (31569)] = 73;
			sessionEnabled[DomainSettings.ListControl (31572)] = 74;
			sessionEnabled[DomainSettings.ListControl (31575)] = 75;
			sessionEnabled[DomainSettings.ListControl (31578)] = 76;
			sessionEnabled[DomainSettings.ListControl (31581)] = 77;
			sessionEnabled[DomainSettings.ListControl (31584)] = 78;
			sessionEnabled[DomainSettings.ListControl (31587)] = 79;
			sessionEnabled[DomainSettings.ListControl (31590)] = 80;
			sessionEnabled[DomainSettings.ListControl (31593)] = 81;
			sessionEnabled[DomainSettings.ListControl (31596)] = 82;
			sessionEnabled[DomainSettings.ListControl (31599)] = 83;
			sessionEnabled[DomainSettings.ListControl (31602)] = 84;
			sessionEnabled[DomainSettings.ListControl (31605)] = 85;
			sessionEnabled[DomainSettings.ListControl (31608)] = 86;
			sessionEnabled[DomainSettings.ListControl (31611)] = 87;
			sessionEnabled[DomainSettings.ListControl (31614)] = 88;
			sessionEnabled[DomainSettings.ListControl (31617)] = 89;
			sessionEnabled[DomainSettings.ListControl (31620)] = 90;
			sessionEnabled[DomainSettings.ListControl (31623)] = 91;
			sessionEnabled[DomainSettings.ListControl (31642)] = 92;
			sessionEnabled[DomainSettings.ListControl (31649)] = 93;
			sessionEnabled[DomainSettings.ListControl (31670)] = 94;
			// The repeated argument 32041 behaves here as it does in RegisterSymbol. The
			// assignments for 95, 97, 109, 111, 112, 117 and 125 all target one key if ListControl
			// is deterministic, and 125 is the value that remains.
			sessionEnabled[DomainSettings.ListControl (32041)] = 95;
			sessionEnabled[DomainSettings.ListControl (38015)] = 96;
			sessionEnabled[DomainSettings.ListControl (32041)] = 97;
			sessionEnabled[DomainSettings.ListControl (32054)] = 98;
			sessionEnabled[DomainSettings.ListControl (31762)] = 99;
			sessionEnabled[DomainSettings.ListControl (32083)] = 100;
			sessionEnabled[DomainSettings.ListControl (32164)] = 101;
			sessionEnabled[DomainSettings.ListControl (31961)] = 102;
			sessionEnabled[DomainSettings.ListControl (31974)] = 103;
			sessionEnabled[DomainSettings.ListControl (32251)] = 104;
			sessionEnabled[DomainSettings.ListControl (32181)] = 105;
			sessionEnabled[DomainSettings.ListControl (33275)] = 106;
			sessionEnabled[DomainSettings.ListControl (31882)] = 107;
			sessionEnabled[DomainSettings.ListControl (32483)] = 108;
			sessionEnabled[DomainSettings.ListControl (32041)] = 109;
			sessionEnabled[DomainSettings.ListControl (33388)] = 110;
			sessionEnabled[DomainSettings.ListControl (32041)] = 111;
			sessionEnabled[DomainSettings.ListControl (32041)] = 112;
			sessionEnabled[DomainSettings.ListControl (31526)] = 113;
			sessionEnabled[DomainSettings.ListControl (31031)] = 114;
			sessionEnabled[DomainSettings.ListControl (31830)] = 115;
			sessionEnabled[DomainSettings.ListControl (32108)] = 116;
			sessionEnabled[DomainSettings.ListControl (32041)] = 117;
			sessionEnabled[DomainSettings.ListControl (31948)] = 118;
			sessionEnabled[DomainSettings.ListControl (32416)] = 119;
			sessionEnabled[DomainSettings.ListControl (32272)] = 120;
			sessionEnabled[DomainSettings.ListControl (32636)] = 121;
			sessionEnabled[DomainSettings.ListControl (33740)] = 122;
			sessionEnabled[DomainSettings.ListControl (31909)] = 123;
			sessionEnabled[DomainSettings.ListControl (32561)] = 124;
			sessionEnabled[DomainSettings.ListControl (32041)] = 125;
			sessionEnabled[DomainSettings.ListControl (33853)] = 126;
			sessionEnabled[DomainSettings.ListControl (33369)] = 127;
			sessionEnabled[DomainSettings.ListControl (31691)] = 128;
			sessionEnabled[DomainSettings.ListControl (31712)] = 129;
			sessionEnabled[DomainSettings.ListControl (31721)] = 130;
			sessionEnabled[DomainSettings.ListControl (31790)] = 131;
			sessionEnabled[DomainSettings.ListControl (31755)] = 132;
			sessionEnabled[DomainSettings.ListControl (32741)] = 133;
			sessionEnabled[DomainSettings.ListControl (31775)] = 134;
			sessionEnabled[DomainSettings.ListControl (32326)] = 135;
			sessionEnabled[DomainSettings.ListControl (32917)] = 136;
			sessionEnabled[DomainSettings.ListControl (32434)] = 137;
			sessionEnabled[DomainSettings.ListControl (31855)] = 138;
			sessionEnabled[DomainSettings.ListControl (32610)] = 139;
			// Same reuse of 31129 as for value 13 earlier in this method. The later value, 140, is
			// the one kept, and 13 becomes unreachable by key.
			sessionEnabled[DomainSettings.ListControl (31129)] = 140;
			sessionEnabled[DomainSettings.ListControl (32834)] = 141;
			sessionEnabled[DomainSettings.ListControl (32283)] = 142;
			sessionEnabled[DomainSettings.ListControl (32760)] = 143;
			sessionEnabled[DomainSettings.ListControl (32677)] = 144;
			sessionEnabled[DomainSettings.ListControl (32811)] = 145;
			sessionEnabled[DomainSettings.ListControl (32890)] = 146;
			sessionEnabled[DomainSettings.ListControl (32240)] = 147;
			sessionEnabled[DomainSettings.ListControl (32631)] = 148;
			sessionEnabled[DomainSettings.ListControl (32022)] = 149;
			sessionEnabled[DomainSettings.ListControl (31993)] = 150;
			sessionEnabled[DomainSettings.ListControl (32352)] = 151;
			sessionEnabled[DomainSettings.ListControl (32587)] = 152;
			sessionEnabled[DomainSettings.ListControl (32488)] = 153;
			sessionEnabled[DomainSettings.ListControl (32135)] = 154;
			sessionEnabled[DomainSettings.ListControl (32707)] = 155;
			sessionEnabled[DomainSettings.ListControl (32662)] = 156;
			sessionEnabled[DomainSettings.ListControl (32784)] = 157;
			sessionEnabled[DomainSettings.ListControl (32204)] = 158;
			sessionEnabled[DomainSettings.ListControl (32991)] = 159;
			sessionEnabled[DomainSettings.ListControl (32936)] = 160;
			sessionEnabled[DomainSettings.ListControl (32949)] = 161;
			sessionEnabled[DomainSettings.ListControl (33015)] = 162;
			sessionEnabled[DomainSettings.ListControl (32972)] = 163;
			sessionEnabled[DomainSettings.ListControl (33004)] = 164;
			sessionEnabled[DomainSettings.ListControl (32429)] = 165;
			sessionEnabled[DomainSettings.ListControl (33028)] = 166;
			sessionEnabled[DomainSettings.ListControl (33100)] = 167;
			sessionEnabled[DomainSettings.ListControl (33045)] = 168;
			sessionEnabled[DomainSettings.ListControl (33058)] = 169;
			sessionEnabled[DomainSettings.ListControl (33081)] = 170;
			sessionEnabled[DomainSettings.ListControl (33168)] = 171;
			sessionEnabled[DomainSettings.ListControl (33113)] = 172;
			sessionEnabled[DomainSettings.ListControl (33126)] = 173;
			sessionEnabled[DomainSettings.ListControl (33149)] = 174;
			sessionEnabled[DomainSettings.ListControl (32655)] = 175;
			sessionEnabled[DomainSettings.ListControl (33181)] = 176;
			sessionEnabled[DomainSettings.ListControl (33249)] = 177;
			sessionEnabled[DomainSettings.ListControl (33194)] = 178;
			sessionEnabled[DomainSettings.ListControl (33207)] = 179;
			sessionEnabled[DomainSettings.ListControl (33262)] = 180;
			sessionEnabled[DomainSettings.ListControl (33230)] = 181;
			sessionEnabled[DomainSettings.ListControl (32873)] = 182;
			sessionEnabled[DomainSettings.ListControl (32470)] = 183;
			sessionEnabled[DomainSettings.ListControl (33343)] = 184;
			sessionEnabled[DomainSettings.ListControl (33288)] = 185;
			sessionEnabled[DomainSettings.ListControl (33301)] = 186;
			sessionEnabled[DomainSettings.ListControl (33324)] = 187;
			sessionEnabled[DomainSettings.ListControl (33356)] = 188;
			sessionEnabled[DomainSettings.ListControl (32696)] = 189;
			sessionEnabled[DomainSettings.ListControl (32566)] = 190;
			sessionEnabled[DomainSettings.ListControl (33456)] = 191;
			sessionEnabled[DomainSettings.ListControl (33401)] = 192;
			sessionEnabled[DomainSettings.ListControl (33414)] = 193;
			sessionEnabled[DomainSettings.ListControl (33480)] = 194;
			sessionEnabled[DomainSettings.ListControl (33437)] = 195;
			sessionEnabled[DomainSettings.ListControl (33469)] = 196;
			sessionEnabled[DomainSettings.ListControl (32513)] = 197;
			sessionEnabled[DomainSettings.ListControl (33493)] = 198;
			sessionEnabled[DomainSettings.ListControl (33565)] = 199;
			sessionEnabled[DomainSettings.ListControl (33510)] = 200;
			sessionEnabled[DomainSettings.ListControl (33523)] = 201;
			sessionEnabled[DomainSettings.ListControl (33546)] = 202;
			sessionEnabled[DomainSettings.ListControl (33633)] = 203;
			sessionEnabled[DomainSettings.ListControl (33578)] = 204;
			sessionEnabled[DomainSettings.ListControl (33591)] = 205;
			sessionEnabled[DomainSettings.ListControl (33614)] = 206;
			sessionEnabled[DomainSettings.ListControl (32866)] = 207;
			sessionEnabled[DomainSettings.ListControl (33646)] = 208;
			sessionEnabled[DomainSettings.ListControl (33714)] = 209;
			sessionEnabled[DomainSettings.ListControl (33659)] = 210;
			sessionEnabled[DomainSettings.ListControl (33672)] = 211;
			sessionEnabled[DomainSettings.ListControl (33727)] = 212;
			sessionEnabled[DomainSettings.ListControl (33695)] = 213;
			sessionEnabled[DomainSettings.ListControl (32728)] = 214;
			sessionEnabled[DomainSettings.ListControl (32548)] = 215;
			sessionEnabled[DomainSettings.ListControl (33808)] = 216;
			sessionEnabled[DomainSettings.ListControl (33753)] = 217;
			sessionEnabled[DomainSettings.ListControl (33766)] = 218;
			sessionEnabled[DomainSettings.ListControl (33789)] = 219;
			sessionEnabled[DomainSettings.ListControl (33821)] = 220;
			sessionEnabled[DomainSettings.ListControl (32773)] = 221;
			// Final entry, matching the last entry of logHandle. Once this statement runs, both
			// tables hold the same keys with the same values, as long as ListControl returned the
			// same strings during both methods.
			sessionEnabled[DomainSettings.ListControl (33834)] = 222;
		}
	}
}
