/*
 * Builds a shared lookup that turns strings into consecutive integer indices. FindOptions creates
 * a new Dictionary<string, int> and stores it in the static field cancelInstance. It then makes
 * 223 assignments, each keyed by the string ComponentLoader.AttachToolbar returns for one integer
 * argument, with values running from 0 to 222 in source order. Other code in the partial class
 * TreeNodeHelper can then map a string back to its index with one dictionary lookup, but only
 * after FindOptions has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class TreeNodeHelper : ControlConverter
	{
		/// <summary>
		/// Rebuilds the whole table on every call; it takes no input and returns nothing, so its
		/// effect is the new dictionary left in cancelInstance plus whatever each AttachToolbar
		/// call does. The field is assigned before any entry is added, so a read of cancelInstance
		/// made while this method is still filling it sees only the entries added so far.
		/// </summary>
		private static void FindOptions()
		{
			// A fresh dictionary replaces any earlier one instead of being cleared, so entries
			// never carry over between calls, and code still holding the old reference keeps the
			// old contents. No comparer is passed, so the default string comparer applies: keys
			// match ordinally and case-sensitively, and "Abc" and "abc" would be two entries.
			cancelInstance = new Dictionary<string, int>();
			// Each line maps one returned string to the next index. The indexer is used rather
			// than Add, so a repeated key does not throw: the later assignment silently replaces
			// the earlier value and the entry count stays one lower. A null key would throw
			// ArgumentNullException here and stop the method, leaving the field holding a partly
			// filled table.
			cancelInstance[ComponentLoader.AttachToolbar(30922)] = 0;
			// Values rise by exactly one per line with no gaps, so a value is simply the
			// zero-based position of its line in this sequence: the first line gives 0, this one
			// 1.
			cancelInstance[ComponentLoader.AttachToolbar(30933)] = 1;
			cancelInstance[ComponentLoader.AttachToolbar(30946)] = 2;
			cancelInstance[ComponentLoader.AttachToolbar(30963)] = 3;
			cancelInstance[ComponentLoader.AttachToolbar(30984)] = 4;
			cancelInstance[ComponentLoader.AttachToolbar(30997)] = 5;
			cancelInstance[ComponentLoader.AttachToolbar(31012)] = 6;
			// From here the arguments are no longer in ascending order, since 31807 sits between
			// 31012 and 31052. Only the position of a line sets its value, never the size of its
			// argument.
			cancelInstance[ComponentLoader.AttachToolbar(31807)] = 7;
			cancelInstance[ComponentLoader.AttachToolbar(31052)] = 8;
			cancelInstance[ComponentLoader.AttachToolbar(31071)] = 9;
			cancelInstance[ComponentLoader.AttachToolbar(31092)] = 10;
			cancelInstance[ComponentLoader.AttachToolbar(31109)] = 11;
			cancelInstance[ComponentLoader.AttachToolbar(31118)] = 12;
			// The argument 31129 is used again for index 140. If AttachToolbar returns the same
			// string both times, that later line overwrites this entry, and a lookup of that key
			// yields 140 rather than 13.
			cancelInstance[ComponentLoader.AttachToolbar(31129)] = 13;
			cancelInstance[ComponentLoader.AttachToolbar(31142)] = 14;
			cancelInstance[ComponentLoader.AttachToolbar(31155)] = 15;
			cancelInstance[ComponentLoader.AttachToolbar(31166)] = 16;
			cancelInstance[ComponentLoader.AttachToolbar(31175)] = 17;
			cancelInstance[ComponentLoader.AttachToolbar(31182)] = 18;
			cancelInstance[ComponentLoader.AttachToolbar(31189)] = 19;
			cancelInstance[ComponentLoader.AttachToolbar(31200)] = 20;
			cancelInstance[ComponentLoader.AttachToolbar(31209)] = 21;
			cancelInstance[ComponentLoader.AttachToolbar(31218)] = 22;
			cancelInstance[ComponentLoader.AttachToolbar(31225)] = 23;
			cancelInstance[ComponentLoader.AttachToolbar(31236)] = 24;
			cancelInstance[ComponentLoader.AttachToolbar(31247)] = 25;
			cancelInstance[ComponentLoader.AttachToolbar(31256)] = 26;
			cancelInstance[ComponentLoader.AttachToolbar(31267)] = 27;
			cancelInstance[ComponentLoader.AttachToolbar(31286)] = 28;
			cancelInstance[ComponentLoader.AttachToolbar(31295)] = 29;
			cancelInstance[ComponentLoader.AttachToolbar(31306)] = 30;
			cancelInstance[ComponentLoader.AttachToolbar(31321)] = 31;
			cancelInstance[ComponentLoader.AttachToolbar(31338)] = 32;
			cancelInstance[ComponentLoader.AttachToolbar(31343)] = 33;
			cancelInstance[ComponentLoader.AttachToolbar(31346)] = 34;
			cancelInstance[ComponentLoader.AttachToolbar(31349)] = 35;
			cancelInstance[ComponentLoader.AttachToolbar(31352)] = 36;
			cancelInstance[ComponentLoader.AttachToolbar(31355)] = 37;
			cancelInstance[ComponentLoader.AttachToolbar(31358)] = 38;
			cancelInstance[ComponentLoader.AttachToolbar(31361)] = 39;
			// This argument is much smaller than its neighbours, but the value still follows the
			// running order: 40 comes from position alone.
			cancelInstance[ComponentLoader.AttachToolbar(166)] = 40;
			cancelInstance[ComponentLoader.AttachToolbar(31364)] = 41;
			cancelInstance[ComponentLoader.AttachToolbar(31367)] = 42;
			cancelInstance[ComponentLoader.AttachToolbar(31370)] = 43;
			cancelInstance[ComponentLoader.AttachToolbar(31373)] = 44;
			cancelInstance[ComponentLoader.AttachToolbar(31376)] = 45;
			cancelInstance[ComponentLoader.AttachToolbar(31379)] = 46;
			cancelInstance[ComponentLoader.AttachToolbar(31382)] = 47;
			cancelInstance[ComponentLoader.AttachToolbar(31385)] = 48;
			cancelInstance[ComponentLoader.AttachToolbar(31388)] = 49;
			cancelInstance[ComponentLoader.AttachToolbar(31391)] = 50;
			cancelInstance[ComponentLoader.AttachToolbar(31394)] = 51;
			cancelInstance[ComponentLoader.AttachToolbar(31397)] = 52;
			cancelInstance[ComponentLoader.AttachToolbar(31400)] = 53;
			// As with index 40, the small argument has no bearing on the value, and 54 is just the
			// next number in the sequence.
			cancelInstance[ComponentLoader.AttachToolbar(163)] = 54;
			cancelInstance[ComponentLoader.AttachToolbar(31403)] = 55;
			cancelInstance[ComponentLoader.AttachToolbar(31406)] = 56;
			cancelInstance[ComponentLoader.AttachToolbar(31409)] = 57;
			cancelInstance[ComponentLoader.AttachToolbar(31412)] = 58;
			cancelInstance[ComponentLoader.AttachToolbar(31415)] = 59;
			cancelInstance[ComponentLoader.AttachToolbar(31438)] = 60;
			cancelInstance[ComponentLoader.AttachToolbar(31457)] = 61;
			cancelInstance[ComponentLoader.AttachToolbar(31482)] = 62;
			cancelInstance[ComponentLoader.AttachToolbar(31505)] = 63;
			cancelInstance[ComponentLoader.AttachToolbar(32229)] = 64;
			cancelInstance[ComponentLoader.AttachToolbar(31545)] = 65;
			cancelInstance[ComponentLoader.AttachToolbar(31548)] = 66;
			cancelInstance[ComponentLoader.AttachToolbar(31551)] = 67;
			cancelInstance[ComponentLoader.AttachToolbar(31554)] = 68;
			cancelInstance[ComponentLoader.AttachToolbar(31557)] = 69;
			cancelInstance[ComponentLoader.AttachToolbar(31560)] = 70;
			cancelInstance[ComponentLoader.AttachToolbar(31563)] = 71;
			cancelInstance[ComponentLoader.AttachToolbar(31566)] = 72;
			cancelInstance[ComponentLoader.AttachToolbar(31569)] = 73;
			cancelInstance[ComponentLoader.AttachToolbar(31572)] = 74;
			cancelInstance[ComponentLoader.AttachToolbar(31575)] = 75;
			cancelInstance[ComponentLoader.AttachToolbar(31578)] = 76;
			cancelInstance[ComponentLoader.AttachToolbar(31581)] = 77;
			cancelInstance[ComponentLoader.AttachToolbar(31584)] = 78;
			cancelInstance[ComponentLoader.AttachToolbar(31587)] = 79;
			cancelInstance[ComponentLoader.AttachToolbar(31590)] = 80;
			cancelInstance[ComponentLoader.AttachToolbar(31593)] = 81;
			cancelInstance[ComponentLoader.AttachToolbar(31596)] = 82;
			cancelInstance[ComponentLoader.AttachToolbar(31599)] = 83;
			cancelInstance[ComponentLoader.AttachToolbar(31602)] = 84;
			cancelInstance[ComponentLoader.AttachToolbar(31605)] = 85;
			cancelInstance[ComponentLoader.AttachToolbar(31608)] = 86;
			cancelInstance[ComponentLoader.AttachToolbar(31611)] = 87;
			cancelInstance[ComponentLoader.AttachToolbar(31614)] = 88;
			cancelInstance[ComponentLoader.AttachToolbar(31617)] = 89;
			cancelInstance[ComponentLoader.AttachToolbar(31620)] = 90;
			cancelInstance[ComponentLoader.AttachToolbar(31623)] = 91;
			cancelInstance[ComponentLoader.AttachToolbar(31642)] = 92;
			cancelInstance[ComponentLoader.AttachToolbar(31649)] = 93;
			cancelInstance[ComponentLoader.AttachToolbar(31670)] = 94;
			// The argument 32041 is passed again for indices 97, 109, 111, 112, 117 and 125. If
			// AttachToolbar returns the same string for the same argument, each later line
			// overwrites this entry in turn. That key then ends up mapped to 125, and 95, 97, 109,
			// 111, 112 and 117 are never returned by a lookup.
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 95;
			cancelInstance[ComponentLoader.AttachToolbar(38015)] = 96;
			// This is the second use of 32041. If it yields the same string as before, this line
			// replaces 95 with 97 for that key instead of adding a new entry.
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 97;
			cancelInstance[ComponentLoader.AttachToolbar(32054)] = 98;
			cancelInstance[ComponentLoader.AttachToolbar(31762)] = 99;
			cancelInstance[ComponentLoader.AttachToolbar(32083)] = 100;
			cancelInstance[ComponentLoader.AttachToolbar(32164)] = 101;
			cancelInstance[ComponentLoader.AttachToolbar(31961)] = 102;
			cancelInstance[ComponentLoader.AttachToolbar(31974)] = 103;
			cancelInstance[ComponentLoader.AttachToolbar(32251)] = 104;
			cancelInstance[ComponentLoader.AttachToolbar(32181)] = 105;
			cancelInstance[ComponentLoader.AttachToolbar(33275)] = 106;
			cancelInstance[ComponentLoader.AttachToolbar(31882)] = 107;
			cancelInstance[ComponentLoader.AttachToolbar(32483)] = 108;
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 109;
			cancelInstance[ComponentLoader.AttachToolbar(33388)] = 110;
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 111;
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 112;
			cancelInstance[ComponentLoader.AttachToolbar(31526)] = 113;
			cancelInstance[ComponentLoader.AttachToolbar(31031)] = 114;
			cancelInstance[ComponentLoader.AttachToolbar(31830)] = 115;
			cancelInstance[ComponentLoader.AttachToolbar(32108)] = 116;
			// Another repeat of 32041. If the string matches, the key moves on to 117, and only
			// the last such line decides its final value.
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 117;
			cancelInstance[ComponentLoader.AttachToolbar(31948)] = 118;
			cancelInstance[ComponentLoader.AttachToolbar(32416)] = 119;
			cancelInstance[ComponentLoader.AttachToolbar(32272)] = 120;
			cancelInstance[ComponentLoader.AttachToolbar(32636)] = 121;
			cancelInstance[ComponentLoader.AttachToolbar(33740)] = 122;
			cancelInstance[ComponentLoader.AttachToolbar(31909)] = 123;
			cancelInstance[ComponentLoader.AttachToolbar(32561)] = 124;
			// This is the last line that passes 32041, so if every call returned the same string,
			// 125 is the value that key keeps once the method ends.
			cancelInstance[ComponentLoader.AttachToolbar(32041)] = 125;
			cancelInstance[ComponentLoader.AttachToolbar(33853)] = 126;
			cancelInstance[ComponentLoader.AttachToolbar(33369)] = 127;
			cancelInstance[ComponentLoader.AttachToolbar(31691)] = 128;
			cancelInstance[ComponentLoader.AttachToolbar(31712)] = 129;
			cancelInstance[ComponentLoader.AttachToolbar(31721)] = 130;
			cancelInstance[ComponentLoader.AttachToolbar(31790)] = 131;
			cancelInstance[ComponentLoader.AttachToolbar(31755)] = 132;
			cancelInstance[ComponentLoader.AttachToolbar(32741)] = 133;
			cancelInstance[ComponentLoader.AttachToolbar(31775)] = 134;
			cancelInstance[ComponentLoader.AttachToolbar(32326)] = 135;
			cancelInstance[ComponentLoader.AttachToolbar(32917)] = 136;
			cancelInstance[ComponentLoader.AttachToolbar(32434)] = 137;
			cancelInstance[ComponentLoader.AttachToolbar(31855)] = 138;
			cancelInstance[ComponentLoader.AttachToolbar(32610)] = 139;
			// The argument 31129 was first used for index 13. A matching string here moves that
			// key to 140, and the entry count is one lower than the number of lines.
			cancelInstance[ComponentLoader.AttachToolbar(31129)] = 140;
			cancelInstance[ComponentLoader.AttachToolbar(32834)] = 141;
			cancelInstance[ComponentLoader.AttachToolbar(32283)] = 142;
			cancelInstance[ComponentLoader.AttachToolbar(32760)] = 143;
			cancelInstance[ComponentLoader.AttachToolbar(32677)] = 144;
			cancelInstance[ComponentLoader.AttachToolbar(32811)] = 145;
			cancelInstance[ComponentLoader.AttachToolbar(32890)] = 146;
			cancelInstance[ComponentLoader.AttachToolbar(32240)] = 147;
			cancelInstance[ComponentLoader.AttachToolbar(32631)] = 148;
			cancelInstance[ComponentLoader.AttachToolbar(32022)] = 149;
			cancelInstance[ComponentLoader.AttachToolbar(31993)] = 150;
			cancelInstance[ComponentLoader.AttachToolbar(32352)] = 151;
			cancelInstance[ComponentLoader.AttachToolbar(32587)] = 152;
			cancelInstance[ComponentLoader.AttachToolbar(32488)] = 153;
			cancelInstance[ComponentLoader.AttachToolbar(32135)] = 154;
			cancelInstance[ComponentLoader.AttachToolbar(32707)] = 155;
			cancelInstance[ComponentLoader.AttachToolbar(32662)] = 156;
			cancelInstance[ComponentLoader.AttachToolbar(32784)] = 157;
			cancelInstance[ComponentLoader.AttachToolbar(32204)] = 158;
			cancelInstance[ComponentLoader.AttachToolbar(32991)] = 159;
			cancelInstance[ComponentLoader.AttachToolbar(32936)] = 160;
			cancelInstance[ComponentLoader.AttachToolbar(32949)] = 161;
			cancelInstance[ComponentLoader.AttachToolbar(33015)] = 162;
			cancelInstance[ComponentLoader.AttachToolbar(32972)] = 163;
			cancelInstance[ComponentLoader.AttachToolbar(33004)] = 164;
			cancelInstance[ComponentLoader.AttachToolbar(32429)] = 165;
			cancelInstance[ComponentLoader.AttachToolbar(33028)] = 166;
			cancelInstance[ComponentLoader.AttachToolbar(33100)] = 167;
			cancelInstance[ComponentLoader.AttachToolbar(33045)] = 168;
			cancelInstance[ComponentLoader.AttachToolbar(33058)] = 169;
			cancelInstance[ComponentLoader.AttachToolbar(33081)] = 170;
			cancelInstance[ComponentLoader.AttachToolbar(33168)] = 171;
			cancelInstance[ComponentLoader.AttachToolbar(33113)] = 172;
			cancelInstance[ComponentLoader.AttachToolbar(33126)] = 173;
			cancelInstance[ComponentLoader.AttachToolbar(33149)] = 174;
			cancelInstance[ComponentLoader.AttachToolbar(32655)] = 175;
			cancelInstance[ComponentLoader.AttachToolbar(33181)] = 176;
			cancelInstance[ComponentLoader.AttachToolbar(33249)] = 177;
			cancelInstance[ComponentLoader.AttachToolbar(33194)] = 178;
			cancelInstance[ComponentLoader.AttachToolbar(33207)] = 179;
			cancelInstance[ComponentLoader.AttachToolbar(33262)] = 180;
			cancelInstance[ComponentLoader.AttachToolbar(33230)] = 181;
			cancelInstance[ComponentLoader.AttachToolbar(32873)] = 182;
			cancelInstance[ComponentLoader.AttachToolbar(32470)] = 183;
			cancelInstance[ComponentLoader.AttachToolbar(33343)] = 184;
			cancelInstance[ComponentLoader.AttachToolbar(33288)] = 185;
			cancelInstance[ComponentLoader.AttachToolbar(33301)] = 186;
			cancelInstance[ComponentLoader.AttachToolbar(33324)] = 187;
			cancelInstance[ComponentLoader.AttachToolbar(33356)] = 188;
			cancelInstance[ComponentLoader.AttachToolbar(32696)] = 189;
			cancelInstance[ComponentLoader.AttachToolbar(32566)] = 190;
			cancelInstance[ComponentLoader.AttachToolbar(33456)] = 191;
			cancelInstance[ComponentLoader.AttachToolbar(33401)] = 192;
			cancelInstance[ComponentLoader.AttachToolbar(33414)] = 193;
			cancelInstance[ComponentLoader.AttachToolbar(33480)] = 194;
			cancelInstance[ComponentLoader.AttachToolbar(33437)] = 195;
			cancelInstance[ComponentLoader.AttachToolbar(33469)] = 196;
			cancelInstance[ComponentLoader.AttachToolbar(32513)] = 197;
			cancelInstance[ComponentLoader.AttachToolbar(33493)] = 198;
			cancelInstance[ComponentLoader.AttachToolbar(33565)] = 199;
			cancelInstance[ComponentLoader.AttachToolbar(33510)] = 200;
			cancelInstance[ComponentLoader.AttachToolbar(33523)] = 201;
			cancelInstance[ComponentLoader.AttachToolbar(33546)] = 202;
			cancelInstance[ComponentLoader.AttachToolbar(33633)] = 203;
			cancelInstance[ComponentLoader.AttachToolbar(33578)] = 204;
			cancelInstance[ComponentLoader.AttachToolbar(33591)] = 205;
			cancelInstance[ComponentLoader.AttachToolbar(33614)] = 206;
			cancelInstance[ComponentLoader.AttachToolbar(32866)] = 207;
			cancelInstance[ComponentLoader.AttachToolbar(33646)] = 208;
			cancelInstance[ComponentLoader.AttachToolbar(33714)] = 209;
			cancelInstance[ComponentLoader.AttachToolbar(33659)] = 210;
			cancelInstance[ComponentLoader.AttachToolbar(33672)] = 211;
			cancelInstance[ComponentLoader.AttachToolbar(33727)] = 212;
			cancelInstance[ComponentLoader.AttachToolbar(33695)] = 213;
			cancelInstance[ComponentLoader.AttachToolbar(32728)] = 214;
			cancelInstance[ComponentLoader.AttachToolbar(32548)] = 215;
			cancelInstance[ComponentLoader.AttachToolbar(33808)] = 216;
			cancelInstance[ComponentLoader.AttachToolbar(33753)] = 217;
			cancelInstance[ComponentLoader.AttachToolbar(33766)] = 218;
			cancelInstance[ComponentLoader.AttachToolbar(33789)] = 219;
			cancelInstance[ComponentLoader.AttachToolbar(33821)] = 220;
			cancelInstance[ComponentLoader.AttachToolbar(32773)] = 221;
			// This is the final assignment, and its argument is not repeated anywhere above, so
			// 222 always stays reachable as the highest value. With no key collisions the
			// dictionary would hold 223 entries, indexed 0 through 222, and each collision reduces
			// that count by one. For example, if the seven uses of 32041 and the two of 31129 each
			// returned one string, the table would end with 223 − 6 − 1 = 216 entries.
			cancelInstance[ComponentLoader.AttachToolbar(33834)] = 222;

		}
	}
}
