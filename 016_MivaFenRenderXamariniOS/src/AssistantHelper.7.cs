/*
 * Builds a static lookup table in the nodeDisposed field that maps strings to small integers. Each
 * key is the string CommandResolver.ShowVector returns for a numeric argument. Each value is that
 * statement's place in the sequence, counting up by one from 0 to 222. AssistantHelper code that
 * reads nodeDisposed sees these entries only after AttachConnection has run. Each run builds a new
 * dictionary and puts it in the field in place of the old one.
 */
using System.Collections.Generic;
using MivaFen.Render.Xamarin.iOS;
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Internal class.
	/// </summary>
	partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// The method is static and takes no parameters, so it works only on class-level state. It
		/// returns nothing and leaves its whole result in nodeDisposed. Calling it again drops
		/// every earlier entry, including any added after a previous call, because the next
		/// statement replaces the dictionary instead of clearing it.
		/// </summary>
		static void AttachConnection()
		{
			// Dictionary<string, int> uses the default string comparer, so keys match only by
			// exact, case-sensitive ordinal equality. Code that kept a reference to the previous
			// instance goes on reading the old entries. Only reads made through the field see this
			// new table.
			nodeDisposed = new Dictionary<string, int>();
			// Entries are written with the indexer rather than Add, so a repeated key does not
			// throw. The later assignment replaces the earlier value. A null key from ShowVector
			// would throw ArgumentNullException at that statement. The fill would then stop
			// partway, and the field would be left holding a partly filled table.
			nodeDisposed[CommandResolver.ShowVector(30922)] = 0;
			nodeDisposed[CommandResolver.ShowVector(30933)] = 1;
			nodeDisposed[CommandResolver.ShowVector(30946)] = 2;
			nodeDisposed[CommandResolver.ShowVector(30963)] = 3;
			nodeDisposed[CommandResolver.ShowVector(30984)] = 4;
			nodeDisposed[CommandResolver.ShowVector(30997)] = 5;
			nodeDisposed[CommandResolver.ShowVector(31012)] = 6;
			nodeDisposed[CommandResolver.ShowVector(31807)] = 7;
			nodeDisposed[CommandResolver.ShowVector(31052)] = 8;
			nodeDisposed[CommandResolver.ShowVector(31071)] = 9;
			nodeDisposed[CommandResolver.ShowVector(31092)] = 10;
			nodeDisposed[CommandResolver.ShowVector(31109)] = 11;
			nodeDisposed[CommandResolver.ShowVector(31118)] = 12;
			// The same argument, 31129, is passed again for the value 140 further down. If both
			// calls return the same string, that later assignment replaces this 13. A lookup of
			// the key then returns 140.
			nodeDisposed[CommandResolver.ShowVector(31129)] = 13;
			nodeDisposed[CommandResolver.ShowVector(31142)] = 14;
			nodeDisposed[CommandResolver.ShowVector(31155)] = 15;
			nodeDisposed[CommandResolver.ShowVector(31166)] = 16;
			nodeDisposed[CommandResolver.ShowVector(31175)] = 17;
			nodeDisposed[CommandResolver.ShowVector(31182)] = 18;
			nodeDisposed[CommandResolver.ShowVector(31189)] = 19;
			nodeDisposed[CommandResolver.ShowVector(31200)] = 20;
			nodeDisposed[CommandResolver.ShowVector(31209)] = 21;
			nodeDisposed[CommandResolver.ShowVector(31218)] = 22;
			nodeDisposed[CommandResolver.ShowVector(31225)] = 23;
			nodeDisposed[CommandResolver.ShowVector(31236)] = 24;
			nodeDisposed[CommandResolver.ShowVector(31247)] = 25;
			nodeDisposed[CommandResolver.ShowVector(31256)] = 26;
			nodeDisposed[CommandResolver.ShowVector(31267)] = 27;
			nodeDisposed[CommandResolver.ShowVector(31286)] = 28;
			nodeDisposed[CommandResolver.ShowVector(31295)] = 29;
			nodeDisposed[CommandResolver.ShowVector(31306)] = 30;
			nodeDisposed[CommandResolver.ShowVector(31321)] = 31;
			nodeDisposed[CommandResolver.ShowVector(31338)] = 32;
			nodeDisposed[CommandResolver.ShowVector(31343)] = 33;
			nodeDisposed[CommandResolver.ShowVector(31346)] = 34;
			nodeDisposed[CommandResolver.ShowVector(31349)] = 35;
			nodeDisposed[CommandResolver.ShowVector(31352)] = 36;
			nodeDisposed[CommandResolver.ShowVector(31355)] = 37;
			nodeDisposed[CommandResolver.ShowVector(31358)] = 38;
			nodeDisposed[CommandResolver.ShowVector(31361)] = 39;
			// The arguments do not rise with the values: 166 here, and 163 for the value 54, sit
			// among arguments above 31000. The value stored depends only on the statement's place
			// in the sequence, not on the argument.
			nodeDisposed[CommandResolver.ShowVector(166)] = 40;
			nodeDisposed[CommandResolver.ShowVector(31364)] = 41;
			nodeDisposed[CommandResolver.ShowVector(31367)] = 42;
			nodeDisposed[CommandResolver.ShowVector(31370)] = 43;
			nodeDisposed[CommandResolver.ShowVector(31373)] = 44;
			nodeDisposed[CommandResolver.ShowVector(31376)] = 45;
			nodeDisposed[CommandResolver.ShowVector(31379)] = 46;
			nodeDisposed[CommandResolver.ShowVector(31382)] = 47;
			nodeDisposed[CommandResolver.ShowVector(31385)] = 48;
			nodeDisposed[CommandResolver.ShowVector(31388)] = 49;
			nodeDisposed[CommandResolver.ShowVector(31391)] = 50;
			nodeDisposed[CommandResolver.ShowVector(31394)] = 51;
			nodeDisposed[CommandResolver.ShowVector(31397)] = 52;
			nodeDisposed[CommandResolver.ShowVector(31400)] = 53;
			nodeDisposed[CommandResolver.ShowVector(163)] = 54;
			nodeDisposed[CommandResolver.ShowVector(31403)] = 55;
			nodeDisposed[CommandResolver.ShowVector(31406)] = 56;
			nodeDisposed[CommandResolver.ShowVector(31409)] = 57;
			nodeDisposed[CommandResolver.ShowVector(31412)] = 58;
			nodeDisposed[CommandResolver.ShowVector(31415)] = 59;
			// The values rise by one per statement with no gaps, so the method makes 223
			// assignments. The dictionary ends with fewer than 223 entries whenever ShowVector
			// returns equal strings for two calls.
			nodeDisposed[CommandResolver.ShowVector(31438)] = 60;
			nodeDisposed[CommandResolver.ShowVector(31457)] = 61;
			nodeDisposed[CommandResolver.ShowVector(31482)] = 62;
			nodeDisposed[CommandResolver.ShowVector(31505)] = 63;
			nodeDisposed[CommandResolver.ShowVector(32229)] = 64;
			nodeDisposed[CommandResolver.ShowVector(31545)] = 65;
			nodeDisposed[CommandResolver.ShowVector(31548)] = 66;
			nodeDisposed[CommandResolver.ShowVector(31551)] = 67;
			nodeDisposed[CommandResolver.ShowVector(31554)] = 68;
			nodeDisposed[CommandResolver.ShowVector(31557)] = 69;
			nodeDisposed[CommandResolver.ShowVector(31560)] = 70;
			nodeDisposed[CommandResolver.ShowVector(31563)] = 71;
			nodeDisposed[CommandResolver.ShowVector(31566)] = 72;
			nodeDisposed[CommandResolver.ShowVector(31569)] = 73;
			nodeDisposed[CommandResolver.ShowVector(31572)] = 74;
			nodeDisposed[CommandResolver.ShowVector(31575)] = 75;
			nodeDisposed[CommandResolver.ShowVector(31578)] = 76;
			nodeDisposed[CommandResolver.ShowVector(31581)] = 77;
			nodeDisposed[CommandResolver.ShowVector(31584)] = 78;
			nodeDisposed[CommandResolver.ShowVector(31587)] = 79;
			nodeDisposed[CommandResolver.ShowVector(31590)] = 80;
			nodeDisposed[CommandResolver.ShowVector(31593)] = 81;
			nodeDisposed[CommandResolver.ShowVector(31596)] = 82;
			nodeDisposed[CommandResolver.ShowVector(31599)] = 83;
			nodeDisposed[CommandResolver.ShowVector(31602)] = 84;
			nodeDisposed[CommandResolver.ShowVector(31605)] = 85;
			nodeDisposed[CommandResolver.ShowVector(31608)] = 86;
			nodeDisposed[CommandResolver.ShowVector(31611)] = 87;
			nodeDisposed[CommandResolver.ShowVector(31614)] = 88;
			nodeDisposed[CommandResolver.ShowVector(31617)] = 89;
			nodeDisposed[CommandResolver.ShowVector(31620)] = 90;
			nodeDisposed[CommandResolver.ShowVector(31623)] = 91;
			nodeDisposed[CommandResolver.ShowVector(31642)] = 92;
			nodeDisposed[CommandResolver.ShowVector(31649)] = 93;
			nodeDisposed[CommandResolver.ShowVector(31670)] = 94;
			// Argument 32041 is passed here for 95, and again for 97, 109, 111, 112, 117 and 125.
			// If every one of these calls returns the same string, each assignment overwrites the
			// one before. The key then ends up mapped to 125, the last of them.
			nodeDisposed[CommandResolver.ShowVector(32041)] = 95;
			nodeDisposed[CommandResolver.ShowVector(38015)] = 96;
			// The second use of 32041. Under equal strings it replaces 95 with 97, which is itself
			// replaced by 109 a few entries later.
			nodeDisposed[CommandResolver.ShowVector(32041)] = 97;
			nodeDisposed[CommandResolver.ShowVector(32054)] = 98;
			nodeDisposed[CommandResolver.ShowVector(31762)] = 99;
			nodeDisposed[CommandResolver.ShowVector(32083)] = 100;
			nodeDisposed[CommandResolver.ShowVector(32164)] = 101;
			nodeDisposed[CommandResolver.ShowVector(31961)] = 102;
			nodeDisposed[CommandResolver.ShowVector(31974)] = 103;
			nodeDisposed[CommandResolver.ShowVector(32251)] = 104;
			nodeDisposed[CommandResolver.ShowVector(32181)] = 105;
			nodeDisposed[CommandResolver.ShowVector(33275)] = 106;
			nodeDisposed[CommandResolver.ShowVector(31882)] = 107;
			nodeDisposed[CommandResolver.ShowVector(32483)] = 108;
			// The third use of 32041, storing 109. Under equal strings, 111, 112, 117 and 125
			// replace it in turn.
			nodeDisposed[CommandResolver.ShowVector(32041)] = 109;
			nodeDisposed[CommandResolver.ShowVector(33388)] = 110;
			nodeDisposed[CommandResolver.ShowVector(32041)] = 111;
			nodeDisposed[CommandResolver.ShowVector(32041)] = 112;
			nodeDisposed[CommandResolver.ShowVector(31526)] = 113;
			nodeDisposed[CommandResolver.ShowVector(31031)] = 114;
			nodeDisposed[CommandResolver.ShowVector(31830)] = 115;
			nodeDisposed[CommandResolver.ShowVector(32108)] = 116;
			nodeDisposed[CommandResolver.ShowVector(32041)] = 117;
			nodeDisposed[CommandResolver.ShowVector(31948)] = 118;
			nodeDisposed[CommandResolver.ShowVector(32416)] = 119;
			nodeDisposed[CommandResolver.ShowVector(32272)] = 120;
			nodeDisposed[CommandResolver.ShowVector(32636)] = 121;
			nodeDisposed[CommandResolver.ShowVector(33740)] = 122;
			nodeDisposed[CommandResolver.ShowVector(31909)] = 123;
			nodeDisposed[CommandResolver.ShowVector(32561)] = 124;
			// The last use of 32041. If all seven calls with this argument return one string, 125
			// is what a lookup of that key returns. The values 95, 97, 109, 111, 112 and 117 can
			// then never come back from the table.
			nodeDisposed[CommandResolver.ShowVector(32041)] = 125;
			nodeDisposed[CommandResolver.ShowVector(33853)] = 126;
			nodeDisposed[CommandResolver.ShowVector(33369)] = 127;
			nodeDisposed[CommandResolver.ShowVector(31691)] = 128;
			nodeDisposed[CommandResolver.ShowVector(31712)] = 129;
			nodeDisposed[CommandResolver.ShowVector(31721)] = 130;
			nodeDisposed[CommandResolver.ShowVector(31790)] = 131;
			nodeDisposed[CommandResolver.ShowVector(31755)] = 132;
			nodeDisposed[CommandResolver.ShowVector(32741)] = 133;
			nodeDisposed[CommandResolver.ShowVector(31775)] = 134;
			nodeDisposed[CommandResolver.ShowVector(32326)] = 135;
			nodeDisposed[CommandResolver.ShowVector(32917)] = 136;
			nodeDisposed[CommandResolver.ShowVector(32434)] = 137;
			nodeDisposed[CommandResolver.ShowVector(31855)] = 138;
			nodeDisposed[CommandResolver.ShowVector(32610)] = 139;
			// This repeats the argument of the entry for 13. Being written later, 140 replaces 13
			// if both calls give the same string, so a lookup then returns 140 for it.
			nodeDisposed[CommandResolver.ShowVector(31129)] = 140;
			nodeDisposed[CommandResolver.ShowVector(32834)] = 141;
			nodeDisposed[CommandResolver.ShowVector(32283)] = 142;
			nodeDisposed[CommandResolver.ShowVector(32760)] = 143;
			nodeDisposed[CommandResolver.ShowVector(32677)] = 144;
			nodeDisposed[CommandResolver.ShowVector(32811)] = 145;
			nodeDisposed[CommandResolver.ShowVector(32890)] = 146;
			nodeDisposed[CommandResolver.ShowVector(32240)] = 147;
			nodeDisposed[CommandResolver.ShowVector(32631)] = 148;
			nodeDisposed[CommandResolver.ShowVector(32022)] = 149;
			nodeDisposed[CommandResolver.ShowVector(31993)] = 150;
			nodeDisposed[CommandResolver.ShowVector(32352)] = 151;
			nodeDisposed[CommandResolver.ShowVector(32587)] = 152;
			nodeDisposed[CommandResolver.ShowVector(32488)] = 153;
			nodeDisposed[CommandResolver.ShowVector(32135)] = 154;
			nodeDisposed[CommandResolver.ShowVector(32707)] = 155;
			nodeDisposed[CommandResolver.ShowVector(32662)] = 156;
			nodeDisposed[CommandResolver.ShowVector(32784)] = 157;
			nodeDisposed[CommandResolver.ShowVector(32204)] = 158;
			nodeDisposed[CommandResolver.ShowVector(32991)] = 159;
			nodeDisposed[CommandResolver.ShowVector(32936)] = 160;
			nodeDisposed[CommandResolver.ShowVector(32949)] = 161;
			nodeDisposed[CommandResolver.ShowVector(33015)] = 162;
			nodeDisposed[CommandResolver.ShowVector(32972)] = 163;
			nodeDisposed[CommandResolver.ShowVector(33004)] = 164;
			nodeDisposed[CommandResolver.ShowVector(32429)] = 165;
			// Statement order matters only for keys that repeat. For strings that appear once,
			// moving these statements around changes nothing a lookup returns. For repeated
			// strings, the statement written last decides the value.
			nodeDisposed[CommandResolver.ShowVector(33028)] = 166;
			nodeDisposed[CommandResolver.ShowVector(33100)] = 167;
			nodeDisposed[CommandResolver.ShowVector(33045)] = 168;
			nodeDisposed[CommandResolver.ShowVector(33058)] = 169;
			nodeDisposed[CommandResolver.ShowVector(33081)] = 170;
			nodeDisposed[CommandResolver.ShowVector(33168)] = 171;
			nodeDisposed[CommandResolver.ShowVector(33113)] = 172;
			nodeDisposed[CommandResolver.ShowVector(33126)] = 173;
			nodeDisposed[CommandResolver.ShowVector(33149)] = 174;
			nodeDisposed[CommandResolver.ShowVector(32655)] = 175;
			nodeDisposed[CommandResolver.ShowVector(33181)] = 176;
			nodeDisposed[CommandResolver.ShowVector(33249)] = 177;
			nodeDisposed[CommandResolver.ShowVector(33194)] = 178;
			nodeDisposed[CommandResolver.ShowVector(33207)] = 179;
			nodeDisposed[CommandResolver.ShowVector(33262)] = 180;
			nodeDisposed[CommandResolver.ShowVector(33230)] = 181;
			nodeDisposed[CommandResolver.ShowVector(32873)] = 182;
			nodeDisposed[CommandResolver.ShowVector(32470)] = 183;
			nodeDisposed[CommandResolver.ShowVector(33343)] = 184;
			nodeDisposed[CommandResolver.ShowVector(33288)] = 185;
			// When adding an entry, the next free value is 223, one past the last. Reusing a value
			// already stored gives two keys the same number, because nothing here checks values
			// for uniqueness.
			nodeDisposed[CommandResolver.ShowVector(33301)] = 186;
			nodeDisposed[CommandResolver.ShowVector(33324)] = 187;
			nodeDisposed[CommandResolver.ShowVector(33356)] = 188;
			nodeDisposed[CommandResolver.ShowVector(32696)] = 189;
			nodeDisposed[CommandResolver.ShowVector(32566)] = 190;
			nodeDisposed[CommandResolver.ShowVector(33456)] = 191;
			nodeDisposed[CommandResolver.ShowVector(33401)] = 192;
			nodeDisposed[CommandResolver.ShowVector(33414)] = 193;
			nodeDisposed[CommandResolver.ShowVector(33480)] = 194;
			nodeDisposed[CommandResolver.ShowVector(33437)] = 195;
			nodeDisposed[CommandResolver.ShowVector(33469)] = 196;
			nodeDisposed[CommandResolver.ShowVector(32513)] = 197;
			nodeDisposed[CommandResolver.ShowVector(33493)] = 198;
			nodeDisposed[CommandResolver.ShowVector(33565)] = 199;
			nodeDisposed[CommandResolver.ShowVector(33510)] = 200;
			nodeDisposed[CommandResolver.ShowVector(33523)] = 201;
			nodeDisposed[CommandResolver.ShowVector(33546)] = 202;
			nodeDisposed[CommandResolver.ShowVector(33633)] = 203;
			nodeDisposed[CommandResolver.ShowVector(33578)] = 204;
			nodeDisposed[CommandResolver.ShowVector(33591)] = 205;
			nodeDisposed[CommandResolver.ShowVector(33614)] = 206;
			nodeDisposed[CommandResolver.ShowVector(32866)] = 207;
			nodeDisposed[CommandResolver.ShowVector(33646)] = 208;
			nodeDisposed[CommandResolver.ShowVector(33714)] = 209;
			nodeDisposed[CommandResolver.ShowVector(33659)] = 210;
			nodeDisposed[CommandResolver.ShowVector(33672)] = 211;
			nodeDisposed[CommandResolver.ShowVector(33727)] = 212;
			nodeDisposed[CommandResolver.ShowVector(33695)] = 213;
			nodeDisposed[CommandResolver.ShowVector(32728)] = 214;
			nodeDisposed[CommandResolver.ShowVector(32548)] = 215;
			nodeDisposed[CommandResolver.ShowVector(33808)] = 216;
			nodeDisposed[CommandResolver.ShowVector(33753)] = 217;
			nodeDisposed[CommandResolver.ShowVector(33766)] = 218;
			nodeDisposed[CommandResolver.ShowVector(33789)] = 219;
			nodeDisposed[CommandResolver.ShowVector(33821)] = 220;
			nodeDisposed[CommandResolver.ShowVector(32773)] = 221;
			// This is the final entry and the highest value, so lookups return numbers only in the
			// range 0 to 222. Values whose keys were overwritten later, such as 13 or 95 when
			// their strings repeat, never appear among the results.
			nodeDisposed[CommandResolver.ShowVector(33834)] = 222;
		}
	}
}
