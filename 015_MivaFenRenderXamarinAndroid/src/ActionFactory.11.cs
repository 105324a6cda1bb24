/*
 * Builds a lookup from strings to small integer positions. DeployPlugin replaces the static
 * captionPosition field with a fresh Dictionary<string, int> and fills it in one fixed order. Each
 * key is the string StreamSettings.UpdateDisk returns for a numeric argument, and each value is a
 * position counting up from 0 to 222. A caller holding such a string can get its position with one
 * hash lookup instead of comparing it against each string in turn. Entries are written through the
 * indexer, so a key met twice keeps the position of its last write, and where arguments repeat the
 * order of the statements decides the result.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android {
	internal partial class ActionFactory : LineDesigner {
		/// <summary>
		/// The method assigns the shared field rather than adding to it, so each call discards the
		/// earlier map and rebuilds every entry. Code that kept a reference to the old dictionary
		/// keeps seeing the old one. The field holds the new, still-filling dictionary from the
		/// first statement on, so this method should finish before other code reads
		/// captionPosition.
		/// </summary>
		static void DeployPlugin() {
			// The dictionary uses the default string comparer, which is ordinal and
			// case-sensitive, so a lookup only hits when the string matches a key exactly,
			// character for character. No capacity is given, so the table grows as entries arrive.
			captionPosition = new Dictionary<string, int>();
			// The value on each statement equals its offset from this first statement, rising by
			// one per line. Inserting or removing a line in the middle would shift every later
			// position and change the answer for all those strings.
			captionPosition[StreamSettings.UpdateDisk(30922)] = 0;
			captionPosition[StreamSettings.UpdateDisk(30933)] = 1;
			captionPosition[StreamSettings.UpdateDisk(30946)] = 2;
			captionPosition[StreamSettings.UpdateDisk(30963)] = 3;
			captionPosition[StreamSettings.UpdateDisk(30984)] = 4;
			captionPosition[StreamSettings.UpdateDisk(30997)] = 5;
			captionPosition[StreamSettings.UpdateDisk(31012)] = 6;
			// The arguments are not in ascending order: 31807 sits between 31012 and 31052. The
			// positions follow the statement order, not the size of the argument.
			captionPosition[StreamSettings.UpdateDisk(31807)] = 7;
			captionPosition[StreamSettings.UpdateDisk(31052)] = 8;
			captionPosition[StreamSettings.UpdateDisk(31071)] = 9;
			captionPosition[StreamSettings.UpdateDisk(31092)] = 10;
			captionPosition[StreamSettings.UpdateDisk(31109)] = 11;
			captionPosition[StreamSettings.UpdateDisk(31118)] = 12;
			// The argument 31129 is passed again later, for position 140. If UpdateDisk gives the
			// same string both times, that later write replaces this one, and 13 is not left as a
			// value for the key.
			captionPosition[StreamSettings.UpdateDisk(31129)] = 13;
			captionPosition[StreamSettings.UpdateDisk(31142)] = 14;
			captionPosition[StreamSettings.UpdateDisk(31155)] = 15;
			captionPosition[StreamSettings.UpdateDisk(31166)] = 16;
			captionPosition[StreamSettings.UpdateDisk(31175)] = 17;
			captionPosition[StreamSettings.UpdateDisk(31182)] = 18;
			captionPosition[StreamSettings.UpdateDisk(31189)] = 19;
			captionPosition[StreamSettings.UpdateDisk(31200)] = 20;
			captionPosition[StreamSettings.UpdateDisk(31209)] = 21;
			captionPosition[StreamSettings.UpdateDisk(31218)] = 22;
			captionPosition[StreamSettings.UpdateDisk(31225)] = 23;
			captionPosition[StreamSettings.UpdateDisk(31236)] = 24;
			captionPosition[StreamSettings.UpdateDisk(31247)] = 25;
			captionPosition[StreamSettings.UpdateDisk(31256)] = 26;
			captionPosition[StreamSettings.UpdateDisk(31267)] = 27;
			captionPosition[StreamSettings.UpdateDisk(31286)] = 28;
			captionPosition[StreamSettings.UpdateDisk(31295)] = 29;
			captionPosition[StreamSettings.UpdateDisk(31306)] = 30;
			captionPosition[StreamSettings.UpdateDisk(31321)] = 31;
			captionPosition[StreamSettings.UpdateDisk(31338)] = 32;
			captionPosition[StreamSettings.UpdateDisk(31343)] = 33;
			captionPosition[StreamSettings.UpdateDisk(31346)] = 34;
			captionPosition[StreamSettings.UpdateDisk(31349)] = 35;
			captionPosition[StreamSettings.UpdateDisk(31352)] = 36;
			captionPosition[StreamSettings.UpdateDisk(31355)] = 37;
			captionPosition[StreamSettings.UpdateDisk(31358)] = 38;
			captionPosition[StreamSettings.UpdateDisk(31361)] = 39;
			// Arguments 166 here and 163 at position 54 lie far outside the five-digit run around
			// them. The dictionary treats the resulting strings like any other key, and only the
			// position written on the line matters.
			captionPosition[StreamSettings.UpdateDisk(166)] = 40;
			captionPosition[StreamSettings.UpdateDisk(31364)] = 41;
			captionPosition[StreamSettings.UpdateDisk(31367)] = 42;
			captionPosition[StreamSettings.UpdateDisk(31370)] = 43;
			captionPosition[StreamSettings.UpdateDisk(31373)] = 44;
			captionPosition[StreamSettings.UpdateDisk(31376)] = 45;
			captionPosition[StreamSettings.UpdateDisk(31379)] = 46;
			captionPosition[StreamSettings.UpdateDisk(31382)] = 47;
			captionPosition[StreamSettings.UpdateDisk(31385)] = 48;
			captionPosition[StreamSettings.UpdateDisk(31388)] = 49;
			captionPosition[StreamSettings.UpdateDisk(31391)] = 50;
			captionPosition[StreamSettings.UpdateDisk(31394)] = 51;
			captionPosition[StreamSettings.UpdateDisk(31397)] = 52;
			captionPosition[StreamSettings.UpdateDisk(31400)] = 53;
			captionPosition[StreamSettings.UpdateDisk(163)] = 54;
			captionPosition[StreamSettings.UpdateDisk(31403)] = 55;
			captionPosition[StreamSettings.UpdateDisk(31406)] = 56;
			captionPosition[StreamSettings.UpdateDisk(31409)] = 57;
			captionPosition[StreamSettings.UpdateDisk(31412)] = 58;
			captionPosition[StreamSettings.UpdateDisk(31415)] = 59;
			captionPosition[StreamSettings.UpdateDisk(31438)] = 60;
			captionPosition[StreamSettings.UpdateDisk(31457)] = 61;
			captionPosition[StreamSettings.UpdateDisk(31482)] = 62;
			captionPosition[StreamSettings.UpdateDisk(31505)] = 63;
			captionPosition[StreamSettings.UpdateDisk(32229)] = 64;
			captionPosition[StreamSettings.UpdateDisk(31545)] = 65;
			captionPosition[StreamSettings.UpdateDisk(31548)] = 66;
			captionPosition[StreamSettings.UpdateDisk(31551)] = 67;
			captionPosition[StreamSettings.UpdateDisk(31554)] = 68;
			captionPosition[StreamSettings.UpdateDisk(31557)] = 69;
			captionPosition[StreamSettings.UpdateDisk(31560)] = 70;
			captionPosition[StreamSettings.UpdateDisk(31563)] = 71;
			captionPosition[StreamSettings.UpdateDisk(31566)] = 72;
			captionPosition[StreamSettings.UpdateDisk(31569)] = 73;
			captionPosition[StreamSettings.UpdateDisk(31572)] = 74;
			captionPosition[StreamSettings.UpdateDisk(31575)] = 75;
			captionPosition[StreamSettings.UpdateDisk(31578)] = 76;
			captionPosition[StreamSettings.UpdateDisk(31581)] = 77;
			captionPosition[StreamSettings.UpdateDisk(31584)] = 78;
			captionPosition[StreamSettings.UpdateDisk(31587)] = 79;
			captionPosition[StreamSettings.UpdateDisk(31590)] = 80;
			captionPosition[StreamSettings.UpdateDisk(31593)] = 81;
			captionPosition[StreamSettings.UpdateDisk(31596)] = 82;
			captionPosition[StreamSettings.UpdateDisk(31599)] = 83;
			captionPosition[StreamSettings.UpdateDisk(31602)] = 84;
			captionPosition[StreamSettings.UpdateDisk(31605)] = 85;
			captionPosition[StreamSettings.UpdateDisk(31608)] = 86;
			captionPosition[StreamSettings.UpdateDisk(31611)] = 87;
			captionPosition[StreamSettings.UpdateDisk(31614)] = 88;
			captionPosition[StreamSettings.UpdateDisk(31617)] = 89;
			captionPosition[StreamSettings.UpdateDisk(31620)] = 90;
			captionPosition[StreamSettings.UpdateDisk(31623)] = 91;
			captionPosition[StreamSettings.UpdateDisk(31642)] = 92;
			captionPosition[StreamSettings.UpdateDisk(31649)] = 93;
			captionPosition[StreamSettings.UpdateDisk(31670)] = 94;
			// Argument 32041 recurs for positions 95, 97, 109, 111, 112, 117 and 125. If
			// UpdateDisk returns the same string for equal arguments, each write replaces the one
			// before. The trace runs 95, then 97, then 109, 111, 112 and 117, and finally 125,
			// which is the value that remains.
			captionPosition[StreamSettings.UpdateDisk(32041)] = 95;
			captionPosition[StreamSettings.UpdateDisk(38015)] = 96;
			// Setting an existing key through the indexer replaces its value without an exception,
			// whereas Dictionary.Add throws ArgumentException for a key already present. That is
			// why the repeated arguments here run through without stopping the method.
			captionPosition[StreamSettings.UpdateDisk(32041)] = 97;
			captionPosition[StreamSettings.UpdateDisk(32054)] = 98;
			captionPosition[StreamSettings.UpdateDisk(31762)] = 99;
			captionPosition[StreamSettings.UpdateDisk(32083)] = 100;
			captionPosition[StreamSettings.UpdateDisk(32164)] = 101;
			captionPosition[StreamSettings.UpdateDisk(31961)] = 102;
			captionPosition[StreamSettings.UpdateDisk(31974)] = 103;
			captionPosition[StreamSettings.UpdateDisk(32251)] = 104;
			captionPosition[StreamSettings.UpdateDisk(32181)] = 105;
			captionPosition[StreamSettings.UpdateDisk(33275)] = 106;
			captionPosition[StreamSettings.UpdateDisk(31882)] = 107;
			captionPosition[StreamSettings.UpdateDisk(32483)] = 108;
			// Another write for argument 32041. Right after it the key holds 109, and that value
			// is overwritten again at 111, 112, 117 and 125.
			captionPosition[StreamSettings.UpdateDisk(32041)] = 109;
			captionPosition[StreamSettings.UpdateDisk(33388)] = 110;
			captionPosition[StreamSettings.UpdateDisk(32041)] = 111;
			captionPosition[StreamSettings.UpdateDisk(32041)] = 112;
			captionPosition[StreamSettings.UpdateDisk(31526)] = 113;
			captionPosition[StreamSettings.UpdateDisk(31031)] = 114;
			captionPosition[StreamSettings.UpdateDisk(31830)] = 115;
			captionPosition[StreamSettings.UpdateDisk(32108)] = 116;
			captionPosition[StreamSettings.UpdateDisk(32041)] = 117;
			captionPosition[StreamSettings.UpdateDisk(31948)] = 118;
			captionPosition[StreamSettings.UpdateDisk(32416)] = 119;
			captionPosition[StreamSettings.UpdateDisk(32272)] = 120;
			captionPosition[StreamSettings.UpdateDisk(32636)] = 121;
			captionPosition[StreamSettings.UpdateDisk(33740)] = 122;
			captionPosition[StreamSettings.UpdateDisk(31909)] = 123;
			captionPosition[StreamSettings.UpdateDisk(32561)] = 124;
			// This is the last write for argument 32041 in the list, so 125 is what that key maps
			// to when the method returns, assuming equal arguments give equal strings.
			captionPosition[StreamSettings.UpdateDisk(32041)] = 125;
			captionPosition[StreamSettings.UpdateDisk(33853)] = 126;
			captionPosition[StreamSettings.UpdateDisk(33369)] = 127;
			captionPosition[StreamSettings.UpdateDisk(31691)] = 128;
			captionPosition[StreamSettings.UpdateDisk(31712)] = 129;
			captionPosition[StreamSettings.UpdateDisk(31721)] = 130;
			captionPosition[StreamSettings.UpdateDisk(31790)] = 131;
			captionPosition[StreamSettings.UpdateDisk(31755)] = 132;
			captionPosition[StreamSettings.UpdateDisk(32741)] = 133;
			captionPosition[StreamSettings.UpdateDisk(31775)] = 134;
			captionPosition[StreamSettings.UpdateDisk(32326)] = 135;
			captionPosition[StreamSettings.UpdateDisk(32917)] = 136;
			captionPosition[StreamSettings.UpdateDisk(32434)] = 137;
			captionPosition[StreamSettings.UpdateDisk(31855)] = 138;
			captionPosition[StreamSettings.UpdateDisk(32610)] = 139;
			// This is the second use of argument 31129, which first appeared for position 13. With
			// equal strings this later write wins, and the key ends up mapped to 140.
			captionPosition[StreamSettings.UpdateDisk(31129)] = 140;
			captionPosition[StreamSettings.UpdateDisk(32834)] = 141;
			captionPosition[StreamSettings.UpdateDisk(32283)] = 142;
			captionPosition[StreamSettings.UpdateDisk(32760)] = 143;
			captionPosition[StreamSettings.UpdateDisk(32677)] = 144;
			captionPosition[StreamSettings.UpdateDisk(32811)] = 145;
			captionPosition[StreamSettings.UpdateDisk(32890)] = 146;
			captionPosition[StreamSettings.UpdateDisk(32240)] = 147;
			captionPosition[StreamSettings.UpdateDisk(32631)] = 148;
			captionPosition[StreamSettings.UpdateDisk(32022)] = 149;
			captionPosition[StreamSettings.UpdateDisk(31993)] = 150;
			captionPosition[StreamSettings.UpdateDisk(32352)] = 151;
			captionPosition[StreamSettings.UpdateDisk(32587)] = 152;
			captionPosition[StreamSettings.UpdateDisk(32488)] = 153;
			captionPosition[StreamSettings.UpdateDisk(32135)] = 154;
			captionPosition[StreamSettings.UpdateDisk(32707)] = 155;
			captionPosition[StreamSettings.UpdateDisk(32662)] = 156;
			captionPosition[StreamSettings.UpdateDisk(32784)] = 157;
			captionPosition[StreamSettings.UpdateDisk(32204)] = 158;
			captionPosition[StreamSettings.UpdateDisk(32991)] = 159;
			captionPosition[StreamSettings.UpdateDisk(32936)] = 160;
			captionPosition[StreamSettings.UpdateDisk(32949)] = 161;
			captionPosition[StreamSettings.UpdateDisk(33015)] = 162;
			captionPosition[StreamSettings.UpdateDisk(32972)] = 163;
			captionPosition[StreamSettings.UpdateDisk(33004)] = 164;
			captionPosition[StreamSettings.UpdateDisk(32429)] = 165;
			captionPosition[StreamSettings.UpdateDisk(33028)] = 166;
			captionPosition[StreamSettings.UpdateDisk(33100)] = 167;
			captionPosition[StreamSettings.UpdateDisk(33045)] = 168;
			captionPosition[StreamSettings.UpdateDisk(33058)] = 169;
			captionPosition[StreamSettings.UpdateDisk(33081)] = 170;
			captionPosition[StreamSettings.UpdateDisk(33168)] = 171;
			captionPosition[StreamSettings.UpdateDisk(33113)] = 172;
			captionPosition[StreamSettings.UpdateDisk(33126)] = 173;
			captionPosition[StreamSettings.UpdateDisk(33149)] = 174;
			captionPosition[StreamSettings.UpdateDisk(32655)] = 175;
			captionPosition[StreamSettings.UpdateDisk(33181)] = 176;
			captionPosition[StreamSettings.UpdateDisk(33249)] = 177;
			captionPosition[StreamSettings.UpdateDisk(33194)] = 178;
			captionPosition[StreamSettings.UpdateDisk(33207)] = 179;
			captionPosition[StreamSettings.UpdateDisk(33262)] = 180;
			captionPosition[StreamSettings.UpdateDisk(33230)] = 181;
			// From position 95 onward the arguments jump around with no ascending order. To find
			// the position for a given argument, search this list; the value is the statement's
			// offset from the first entry.
			captionPosition[StreamSettings.UpdateDisk(32873)] = 182;
			captionPosition[StreamSettings.UpdateDisk(32470)] = 183;
			captionPosition[StreamSettings.UpdateDisk(33343)] = 184;
			captionPosition[StreamSettings.UpdateDisk(33288)] = 185;
			captionPosition[StreamSettings.UpdateDisk(33301)] = 186;
			captionPosition[StreamSettings.UpdateDisk(33324)] = 187;
			captionPosition[StreamSettings.UpdateDisk(33356)] = 188;
			captionPosition[StreamSettings.UpdateDisk(32696)] = 189;
			captionPosition[StreamSettings.UpdateDisk(32566)] = 190;
			captionPosition[StreamSettings.UpdateDisk(33456)] = 191;
			captionPosition[StreamSettings.UpdateDisk(33401)] = 192;
			captionPosition[StreamSettings.UpdateDisk(33414)] = 193;
			captionPosition[StreamSettings.UpdateDisk(33480)] = 194;
			captionPosition[StreamSettings.UpdateDisk(33437)] = 195;
			captionPosition[StreamSettings.UpdateDisk(33469)] = 196;
			captionPosition[StreamSettings.UpdateDisk(32513)] = 197;
			captionPosition[StreamSettings.UpdateDisk(33493)] = 198;
			captionPosition[StreamSettings.UpdateDisk(33565)] = 199;
			captionPosition[StreamSettings.UpdateDisk(33510)] = 200;
			captionPosition[StreamSettings.UpdateDisk(33523)] = 201;
			captionPosition[StreamSettings.UpdateDisk(33546)] = 202;
			captionPosition[StreamSettings.UpdateDisk(33633)] = 203;
			captionPosition[StreamSettings.UpdateDisk(33578)] = 204;
			captionPosition[StreamSettings.UpdateDisk(33591)] = 205;
			captionPosition[StreamSettings.UpdateDisk(33614)] = 206;
			captionPosition[StreamSettings.UpdateDisk(32866)] = 207;
			captionPosition[StreamSettings.UpdateDisk(33646)] = 208;
			captionPosition[StreamSettings.UpdateDisk(33714)] = 209;
			captionPosition[StreamSettings.UpdateDisk(33659)] = 210;
			captionPosition[StreamSettings.UpdateDisk(33672)] = 211;
			captionPosition[StreamSettings.UpdateDisk(33727)] = 212;
			captionPosition[StreamSettings.UpdateDisk(33695)] = 213;
			captionPosition[StreamSettings.UpdateDisk(32728)] = 214;
			captionPosition[StreamSettings.UpdateDisk(32548)] = 215;
			captionPosition[StreamSettings.UpdateDisk(33808)] = 216;
			captionPosition[StreamSettings.UpdateDisk(33753)] = 217;
			captionPosition[StreamSettings.UpdateDisk(33766)] = 218;
			captionPosition[StreamSettings.UpdateDisk(33789)] = 219;
			captionPosition[StreamSettings.UpdateDisk(33821)] = 220;
			captionPosition[StreamSettings.UpdateDisk(32773)] = 221;
			// Position 222 is the last, so the values span 0 to 222 across 223 statements. If each
			// repeated argument yields the same string, the dictionary ends with at most 216
			// entries, seven fewer than the statements. Count reports how many distinct keys
			// actually resulted.
			captionPosition[StreamSettings.UpdateDisk(33834)] = 222;
		}
	}
}
