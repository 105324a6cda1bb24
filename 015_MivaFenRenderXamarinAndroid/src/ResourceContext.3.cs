/*
 * Builds a lookup table that turns strings into small integer codes. One static method replaces
 * the shared static field wrapperSet with a new Dictionary<string, int>. It fills the table by
 * calling ClientSettings.UnregisterIcon with fixed integer arguments and pairs each returned
 * string with a literal value, from 0 to 222 in statement order. Several arguments repeat, and
 * entries are written through the indexer, so a key produced more than once keeps only the value
 * from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ResourceContext : MivaFen.Render.Xamarin.Android.QueueCollection
	{
		/// <summary>
		/// Private and static, so it can be called only from inside ResourceContext, across its
		/// partial parts, and needs no instance. It takes no arguments and returns nothing; its
		/// whole result is the new contents of wrapperSet. Any lookup made before it runs sees
		/// whatever wrapperSet held before.
		/// </summary>
		private static void HideSolution()
		{
			// A fresh dictionary is created rather than the old one cleared, so code still holding
			// the previous reference keeps the old contents, and a second call rebuilds
			// everything. The default string comparer is ordinal and case-sensitive, so a later
			// lookup must match the returned string exactly.
			wrapperSet = new Dictionary<string, int>();
			// Each statement stores the string returned for its argument as a key. The indexer
			// setter adds a missing key and overwrites an existing one without throwing, while
			// Dictionary.Add would throw ArgumentException at the first repeat. A null key throws
			// ArgumentNullException either way.
			wrapperSet[ClientSettings.UnregisterIcon(30922)] = 0;
			wrapperSet[ClientSettings.UnregisterIcon(30933)] = 1;
			wrapperSet[ClientSettings.UnregisterIcon(30946)] = 2;
			wrapperSet[ClientSettings.UnregisterIcon(30963)] = 3;
			wrapperSet[ClientSettings.UnregisterIcon(30984)] = 4;
			wrapperSet[ClientSettings.UnregisterIcon(30997)] = 5;
			wrapperSet[ClientSettings.UnregisterIcon(31012)] = 6;
			wrapperSet[ClientSettings.UnregisterIcon(31807)] = 7;
			wrapperSet[ClientSettings.UnregisterIcon(31052)] = 8;
			wrapperSet[ClientSettings.UnregisterIcon(31071)] = 9;
			// Each value is a literal, not a running counter. Inserting a new statement here
			// without renumbering the rest would give two keys the same code instead of shifting
			// the others.
			wrapperSet[ClientSettings.UnregisterIcon(31092)] = 10;
			wrapperSet[ClientSettings.UnregisterIcon(31109)] = 11;
			wrapperSet[ClientSettings.UnregisterIcon(31118)] = 12;
			// Argument 31129 is used again for value 140. If both calls return the same string,
			// the later write replaces 13, so that key reads back 140 and no key is left mapped to
			// 13.
			wrapperSet[ClientSettings.UnregisterIcon(31129)] = 13;
			wrapperSet[ClientSettings.UnregisterIcon(31142)] = 14;
			wrapperSet[ClientSettings.UnregisterIcon(31155)] = 15;
			wrapperSet[ClientSettings.UnregisterIcon(31166)] = 16;
			wrapperSet[ClientSettings.UnregisterIcon(31175)] = 17;
			wrapperSet[ClientSettings.UnregisterIcon(31182)] = 18;
			wrapperSet[ClientSettings.UnregisterIcon(31189)] = 19;
			wrapperSet[ClientSettings.UnregisterIcon(31200)] = 20;
			wrapperSet[ClientSettings.UnregisterIcon(31209)] = 21;
			wrapperSet[ClientSettings.UnregisterIcon(31218)] = 22;
			wrapperSet[ClientSettings.UnregisterIcon(31225)] = 23;
			wrapperSet[ClientSettings.UnregisterIcon(31236)] = 24;
			wrapperSet[ClientSettings.UnregisterIcon(31247)] = 25;
			wrapperSet[ClientSettings.UnregisterIcon(31256)] = 26;
			wrapperSet[ClientSettings.UnregisterIcon(31267)] = 27;
			wrapperSet[ClientSettings.UnregisterIcon(31286)] = 28;
			wrapperSet[ClientSettings.UnregisterIcon(31295)] = 29;
			wrapperSet[ClientSettings.UnregisterIcon(31306)] = 30;
			wrapperSet[ClientSettings.UnregisterIcon(31321)] = 31;
			wrapperSet[ClientSettings.UnregisterIcon(31338)] = 32;
			wrapperSet[ClientSettings.UnregisterIcon(31343)] = 33;
			wrapperSet[ClientSettings.UnregisterIcon(31346)] = 34;
			wrapperSet[ClientSettings.UnregisterIcon(31349)] = 35;
			wrapperSet[ClientSettings.UnregisterIcon(31352)] = 36;
			wrapperSet[ClientSettings.UnregisterIcon(31355)] = 37;
			wrapperSet[ClientSettings.UnregisterIcon(31358)] = 38;
			wrapperSet[ClientSettings.UnregisterIcon(31361)] = 39;
			// Arguments are not in ascending order, and the value depends only on where a
			// statement sits. Here 166 gives 40, while 163 gives 54 further down, so reordering
			// statements changes the codes that lookups return.
			wrapperSet[ClientSettings.UnregisterIcon(166)] = 40;
			wrapperSet[ClientSettings.UnregisterIcon(31364)] = 41;
			wrapperSet[ClientSettings.UnregisterIcon(31367)] = 42;
			wrapperSet[ClientSettings.UnregisterIcon(31370)] = 43;
			wrapperSet[ClientSettings.UnregisterIcon(31373)] = 44;
			wrapperSet[ClientSettings.UnregisterIcon(31376)] = 45;
			wrapperSet[ClientSettings.UnregisterIcon(31379)] = 46;
			wrapperSet[ClientSettings.UnregisterIcon(31382)] = 47;
			wrapperSet[ClientSettings.UnregisterIcon(31385)] = 48;
			wrapperSet[ClientSettings.UnregisterIcon(31388)] = 49;
			wrapperSet[ClientSettings.UnregisterIcon(31391)] = 50;
			wrapperSet[ClientSettings.UnregisterIcon(31394)] = 51;
			wrapperSet[ClientSettings.UnregisterIcon(31397)] = 52;
			wrapperSet[ClientSettings.UnregisterIcon(31400)] = 53;
			wrapperSet[ClientSettings.UnregisterIcon(163)] = 54;
			wrapperSet[ClientSettings.UnregisterIcon(31403)] = 55;
			wrapperSet[ClientSettings.UnregisterIcon(31406)] = 56;
			wrapperSet[ClientSettings.UnregisterIcon(31409)] = 57;
			wrapperSet[ClientSettings.UnregisterIcon(31412)] = 58;
			wrapperSet[ClientSettings.UnregisterIcon(31415)] = 59;
			wrapperSet[ClientSettings.UnregisterIcon(31438)] = 60;
			wrapperSet[ClientSettings.UnregisterIcon(31457)] = 61;
			wrapperSet[ClientSettings.UnregisterIcon(31482)] = 62;
			wrapperSet[ClientSettings.UnregisterIcon(31505)] = 63;
			wrapperSet[ClientSettings.UnregisterIcon(32229)] = 64;
			wrapperSet[ClientSettings.UnregisterIcon(31545)] = 65;
			wrapperSet[ClientSettings.UnregisterIcon(31548)] = 66;
			wrapperSet[ClientSettings.UnregisterIcon(31551)] = 67;
			wrapperSet[ClientSettings.UnregisterIcon(31554)] = 68;
			wrapperSet[ClientSettings.UnregisterIcon(31557)] = 69;
			wrapperSet[ClientSettings.UnregisterIcon(31560)] = 70;
			wrapperSet[ClientSettings.UnregisterIcon(31563)] = 71;
			wrapperSet[ClientSettings.UnregisterIcon(31566)] = 72;
			wrapperSet[ClientSettings.UnregisterIcon(31569)] = 73;
			wrapperSet[ClientSettings.UnregisterIcon(31572)] = 74;
			wrapperSet[ClientSettings.UnregisterIcon(31575)] = 75;
			wrapperSet[ClientSettings.UnregisterIcon(31578)] = 76;
			wrapperSet[ClientSettings.UnregisterIcon(31581)] = 77;
			wrapperSet[ClientSettings.UnregisterIcon(31584)] = 78;
			wrapperSet[ClientSettings.UnregisterIcon(31587)] = 79;
			wrapperSet[ClientSettings.UnregisterIcon(31590)] = 80;
			wrapperSet[ClientSettings.UnregisterIcon(31593)] = 81;
			wrapperSet[ClientSettings.UnregisterIcon(31596)] = 82;
			wrapperSet[ClientSettings.UnregisterIcon(31599)] = 83;
			wrapperSet[ClientSettings.UnregisterIcon(31602)] = 84;
			wrapperSet[ClientSettings.UnregisterIcon(31605)] = 85;
			wrapperSet[ClientSettings.UnregisterIcon(31608)] = 86;
			wrapperSet[ClientSettings.UnregisterIcon(31611)] = 87;
			wrapperSet[ClientSettings.UnregisterIcon(31614)] = 88;
			wrapperSet[ClientSettings.UnregisterIcon(31617)] = 89;
			wrapperSet[ClientSettings.UnregisterIcon(31620)] = 90;
			wrapperSet[ClientSettings.UnregisterIcon(31623)] = 91;
			wrapperSet[ClientSettings.UnregisterIcon(31642)] = 92;
			wrapperSet[ClientSettings.UnregisterIcon(31649)] = 93;
			wrapperSet[ClientSettings.UnregisterIcon(31670)] = 94;
			// First of seven uses of argument 32041, with values 95, 97, 109, 111, 112, 117 and
			// 125. If each call returns the same string, that one key is overwritten at each step
			// and ends at 125.
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 95;
			wrapperSet[ClientSettings.UnregisterIcon(38015)] = 96;
			// Traced with equal strings, the key for 32041 moves from 95 to 97 here, so 95 is not
			// stored for it after this statement.
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 97;
			wrapperSet[ClientSettings.UnregisterIcon(32054)] = 98;
			wrapperSet[ClientSettings.UnregisterIcon(31762)] = 99;
			wrapperSet[ClientSettings.UnregisterIcon(32083)] = 100;
			wrapperSet[ClientSettings.UnregisterIcon(32164)] = 101;
			wrapperSet[ClientSettings.UnregisterIcon(31961)] = 102;
			wrapperSet[ClientSettings.UnregisterIcon(31974)] = 103;
			wrapperSet[ClientSettings.UnregisterIcon(32251)] = 104;
			wrapperSet[ClientSettings.UnregisterIcon(32181)] = 105;
			wrapperSet[ClientSettings.UnregisterIcon(33275)] = 106;
			wrapperSet[ClientSettings.UnregisterIcon(31882)] = 107;
			wrapperSet[ClientSettings.UnregisterIcon(32483)] = 108;
			// Fourth write for argument 32041: the stored value moves from 97 to 109.
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 109;
			wrapperSet[ClientSettings.UnregisterIcon(33388)] = 110;
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 111;
			// Two adjacent writes for the same argument. Only 112 survives this pair, and it is
			// replaced again at value 117.
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 112;
			wrapperSet[ClientSettings.UnregisterIcon(31526)] = 113;
			wrapperSet[ClientSettings.UnregisterIcon(31031)] = 114;
			wrapperSet[ClientSettings.UnregisterIcon(31830)] = 115;
			wrapperSet[ClientSettings.UnregisterIcon(32108)] = 116;
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 117;
			wrapperSet[ClientSettings.UnregisterIcon(31948)] = 118;
			wrapperSet[ClientSettings.UnregisterIcon(32416)] = 119;
			wrapperSet[ClientSettings.UnregisterIcon(32272)] = 120;
			wrapperSet[ClientSettings.UnregisterIcon(32636)] = 121;
			wrapperSet[ClientSettings.UnregisterIcon(33740)] = 122;
			wrapperSet[ClientSettings.UnregisterIcon(31909)] = 123;
			wrapperSet[ClientSettings.UnregisterIcon(32561)] = 124;
			// Last write for argument 32041, so 125 is the final code for that key when all seven
			// calls return the same string.
			wrapperSet[ClientSettings.UnregisterIcon(32041)] = 125;
			wrapperSet[ClientSettings.UnregisterIcon(33853)] = 126;
			wrapperSet[ClientSettings.UnregisterIcon(33369)] = 127;
			wrapperSet[ClientSettings.UnregisterIcon(31691)] = 128;
			wrapperSet[ClientSettings.UnregisterIcon(31712)] = 129;
			wrapperSet[ClientSettings.UnregisterIcon(31721)] = 130;
			wrapperSet[ClientSettings.UnregisterIcon(31790)] = 131;
			wrapperSet[ClientSettings.UnregisterIcon(31755)] = 132;
			wrapperSet[ClientSettings.UnregisterIcon(32741)] = 133;
			wrapperSet[ClientSettings.UnregisterIcon(31775)] = 134;
			wrapperSet[ClientSettings.UnregisterIcon(32326)] = 135;
			wrapperSet[ClientSettings.UnregisterIcon(32917)] = 136;
			wrapperSet[ClientSettings.UnregisterIcon(32434)] = 137;
			wrapperSet[ClientSettings.UnregisterIcon(31855)] = 138;
			wrapperSet[ClientSettings.UnregisterIcon(32610)] = 139;
			// Second use of argument 31129. Under equal strings this is the value that stays for
			// that key, replacing the 13 set earlier.
			wrapperSet[ClientSettings.UnregisterIcon(31129)] = 140;
			wrapperSet[ClientSettings.UnregisterIcon(32834)] = 141;
			wrapperSet[ClientSettings.UnregisterIcon(32283)] = 142;
			wrapperSet[ClientSettings.UnregisterIcon(32760)] = 143;
			wrapperSet[ClientSettings.UnregisterIcon(32677)] = 144;
			wrapperSet[ClientSettings.UnregisterIcon(32811)] = 145;
			wrapperSet[ClientSettings.UnregisterIcon(32890)] = 146;
			wrapperSet[ClientSettings.UnregisterIcon(32240)] = 147;
			// No value literal repeats anywhere in the method; each of 0 through 222 appears once.
			// A code can therefore belong to at most one key, but a code whose key is later
			// overwritten does not appear in the table at all.
			wrapperSet[ClientSettings.UnregisterIcon(32631)] = 148;
			wrapperSet[ClientSettings.UnregisterIcon(32022)] = 149;
			wrapperSet[ClientSettings.UnregisterIcon(31993)] = 150;
			wrapperSet[ClientSettings.UnregisterIcon(32352)] = 151;
			wrapperSet[ClientSettings.UnregisterIcon(32587)] = 152;
			wrapperSet[ClientSettings.UnregisterIcon(32488)] = 153;
			wrapperSet[ClientSettings.UnregisterIcon(32135)] = 154;
			wrapperSet[ClientSettings.UnregisterIcon(32707)] = 155;
			wrapperSet[ClientSettings.UnregisterIcon(32662)] = 156;
			wrapperSet[ClientSettings.UnregisterIcon(32784)] = 157;
			wrapperSet[ClientSettings.UnregisterIcon(32204)] = 158;
			wrapperSet[ClientSettings.UnregisterIcon(32991)] = 159;
			wrapperSet[ClientSettings.UnregisterIcon(32936)] = 160;
			wrapperSet[ClientSettings.UnregisterIcon(32949)] = 161;
			wrapperSet[ClientSettings.UnregisterIcon(33015)] = 162;
			wrapperSet[ClientSettings.UnregisterIcon(32972)] = 163;
			wrapperSet[ClientSettings.UnregisterIcon(33004)] = 164;
			wrapperSet[ClientSettings.UnregisterIcon(32429)] = 165;
			wrapperSet[ClientSettings.UnregisterIcon(33028)] = 166;
			wrapperSet[ClientSettings.UnregisterIcon(33100)] = 167;
			wrapperSet[ClientSettings.UnregisterIcon(33045)] = 168;
			wrapperSet[ClientSettings.UnregisterIcon(33058)] = 169;
			wrapperSet[ClientSettings.UnregisterIcon(33081)] = 170;
			wrapperSet[ClientSettings.UnregisterIcon(33168)] = 171;
			wrapperSet[ClientSettings.UnregisterIcon(33113)] = 172;
			wrapperSet[ClientSettings.UnregisterIcon(33126)] = 173;
			wrapperSet[ClientSettings.UnregisterIcon(33149)] = 174;
			wrapperSet[ClientSettings.UnregisterIcon(32655)] = 175;
			wrapperSet[ClientSettings.UnregisterIcon(33181)] = 176;
			wrapperSet[ClientSettings.UnregisterIcon(33249)] = 177;
			wrapperSet[ClientSettings.UnregisterIcon(33194)] = 178;
			wrapperSet[ClientSettings.UnregisterIcon(33207)] = 179;
			wrapperSet[ClientSettings.UnregisterIcon(33262)] = 180;
			wrapperSet[ClientSettings.UnregisterIcon(33230)] = 181;
			wrapperSet[ClientSettings.UnregisterIcon(32873)] = 182;
			wrapperSet[ClientSettings.UnregisterIcon(32470)] = 183;
			wrapperSet[ClientSettings.UnregisterIcon(33343)] = 184;
			wrapperSet[ClientSettings.UnregisterIcon(33288)] = 185;
			wrapperSet[ClientSettings.UnregisterIcon(33301)] = 186;
			wrapperSet[ClientSettings.UnregisterIcon(33324)] = 187;
			wrapperSet[ClientSettings.UnregisterIcon(33356)] = 188;
			// Arguments in this stretch run in small, irregular steps with others mixed in, so
			// neighbouring arguments do not imply neighbouring values. Each pairing stands on its
			// own statement.
			wrapperSet[ClientSettings.UnregisterIcon(32696)] = 189;
			wrapperSet[ClientSettings.UnregisterIcon(32566)] = 190;
			wrapperSet[ClientSettings.UnregisterIcon(33456)] = 191;
			wrapperSet[ClientSettings.UnregisterIcon(33401)] = 192;
			wrapperSet[ClientSettings.UnregisterIcon(33414)] = 193;
			wrapperSet[ClientSettings.UnregisterIcon(33480)] = 194;
			wrapperSet[ClientSettings.UnregisterIcon(33437)] = 195;
			wrapperSet[ClientSettings.UnregisterIcon(33469)] = 196;
			wrapperSet[ClientSettings.UnregisterIcon(32513)] = 197;
			wrapperSet[ClientSettings.UnregisterIcon(33493)] = 198;
			wrapperSet[ClientSettings.UnregisterIcon(33565)] = 199;
			wrapperSet[ClientSettings.UnregisterIcon(33510)] = 200;
			wrapperSet[ClientSettings.UnregisterIcon(33523)] = 201;
			wrapperSet[ClientSettings.UnregisterIcon(33546)] = 202;
			wrapperSet[ClientSettings.UnregisterIcon(33633)] = 203;
			wrapperSet[ClientSettings.UnregisterIcon(33578)] = 204;
			wrapperSet[ClientSettings.UnregisterIcon(33591)] = 205;
			wrapperSet[ClientSettings.UnregisterIcon(33614)] = 206;
			wrapperSet[ClientSettings.UnregisterIcon(32866)] = 207;
			wrapperSet[ClientSettings.UnregisterIcon(33646)] = 208;
			wrapperSet[ClientSettings.UnregisterIcon(33714)] = 209;
			wrapperSet[ClientSettings.UnregisterIcon(33659)] = 210;
			wrapperSet[ClientSettings.UnregisterIcon(33672)] = 211;
			wrapperSet[ClientSettings.UnregisterIcon(33727)] = 212;
			wrapperSet[ClientSettings.UnregisterIcon(33695)] = 213;
			wrapperSet[ClientSettings.UnregisterIcon(32728)] = 214;
			wrapperSet[ClientSettings.UnregisterIcon(32548)] = 215;
			wrapperSet[ClientSettings.UnregisterIcon(33808)] = 216;
			wrapperSet[ClientSettings.UnregisterIcon(33753)] = 217;
			wrapperSet[ClientSettings.UnregisterIcon(33766)] = 218;
			wrapperSet[ClientSettings.UnregisterIcon(33789)] = 219;
			wrapperSet[ClientSettings.UnregisterIcon(33821)] = 220;
			wrapperSet[ClientSettings.UnregisterIcon(32773)] = 221;
			// Final entry, so 222 is the highest code. 223 statements run in all, and when the
			// repeated arguments return matching strings, at most 216 distinct keys remain: six
			// extra writes come from 32041 and one from 31129.
			wrapperSet[ClientSettings.UnregisterIcon(33834)] = 222;
		}
	}
}
