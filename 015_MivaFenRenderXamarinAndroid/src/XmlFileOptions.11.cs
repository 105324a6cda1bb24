/*
 * Builds a shared lookup table that turns strings returned by MenuItemOptions.ShowDomain into
 * small integer positions. ListDockingPane creates a new Dictionary<string, int>, stores it in the
 * static field reasonCollection, and then fills it with one indexer assignment per line, giving
 * values 0 through 222 in the order written. Because the field is static, every XmlFileOptions
 * instance and every static member reads the same table, and the entries below exist only after
 * ListDockingPane has run. Keys use the default ordinal, case-sensitive string equality, so a
 * lookup must pass exactly the string that ShowDomain returned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class XmlFileOptions : PathSite
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace reasonCollection with
		/// a freshly built table. Each call evaluates ShowDomain 223 times, once per assignment, so
		/// a second call repeats all that work and rebuilds the table from nothing. Being private
		/// and static, it can be called only from within XmlFileOptions, and it must run before any
		/// code there looks a string up.
		/// </summary>
		private static void ListDockingPane()
		{
			// A new dictionary replaces the old one rather than clearing it, so entries from an
			// earlier call never survive, and any code that kept a reference to the previous
			// dictionary goes on seeing the old contents. The field is set before any entries are
			// added, so a thread reading reasonCollection while this method runs can see a partly
			// filled table.
			reasonCollection = new Dictionary<string, int>();

			// Each line asks ShowDomain for a string and uses it as the key, and the number on the
			// right is the position a lookup hands back. The indexer form adds a new key or
			// overwrites an existing one and never throws on a repeat, unlike Add. A null string
			// from ShowDomain would throw ArgumentNullException and leave the table partly filled.
			// Worked case: after this line, looking up the string ShowDomain(30922) returns gives
			// 0.
			reasonCollection[MenuItemOptions.ShowDomain(30922)] = 0;
			reasonCollection[MenuItemOptions.ShowDomain(30933)] = 1;
			reasonCollection[MenuItemOptions.ShowDomain(30946)] = 2;
			reasonCollection[MenuItemOptions.ShowDomain(30963)] = 3;
			reasonCollection[MenuItemOptions.ShowDomain(30984)] = 4;
			reasonCollection[MenuItemOptions.ShowDomain(30997)] = 5;
			reasonCollection[MenuItemOptions.ShowDomain(31012)] = 6;
			reasonCollection[MenuItemOptions.ShowDomain(31807)] = 7;
			reasonCollection[MenuItemOptions.ShowDomain(31052)] = 8;
			reasonCollection[MenuItemOptions.ShowDomain(31071)] = 9;
			reasonCollection[MenuItemOptions.ShowDomain(31092)] = 10;
			reasonCollection[MenuItemOptions.ShowDomain(31109)] = 11;
			reasonCollection[MenuItemOptions.ShowDomain(31118)] = 12;
			reasonCollection[MenuItemOptions.ShowDomain(31129)] = 13;
			reasonCollection[MenuItemOptions.ShowDomain(31142)] = 14;
			reasonCollection[MenuItemOptions.ShowDomain(31155)] = 15;
			reasonCollection[MenuItemOptions.ShowDomain(31166)] = 16;
			reasonCollection[MenuItemOptions.ShowDomain(31175)] = 17;
			reasonCollection[MenuItemOptions.ShowDomain(31182)] = 18;
			reasonCollection[MenuItemOptions.ShowDomain(31189)] = 19;
			reasonCollection[MenuItemOptions.ShowDomain(31200)] = 20;
			reasonCollection[MenuItemOptions.ShowDomain(31209)] = 21;
			reasonCollection[MenuItemOptions.ShowDomain(31218)] = 22;
			reasonCollection[MenuItemOptions.ShowDomain(31225)] = 23;
			reasonCollection[MenuItemOptions.ShowDomain(31236)] = 24;
			reasonCollection[MenuItemOptions.ShowDomain(31247)] = 25;
			reasonCollection[MenuItemOptions.ShowDomain(31256)] = 26;
			reasonCollection[MenuItemOptions.ShowDomain(31267)] = 27;
			reasonCollection[MenuItemOptions.ShowDomain(31286)] = 28;
			reasonCollection[MenuItemOptions.ShowDomain(31295)] = 29;
			reasonCollection[MenuItemOptions.ShowDomain(31306)] = 30;
			reasonCollection[MenuItemOptions.ShowDomain(31321)] = 31;
			reasonCollection[MenuItemOptions.ShowDomain(31338)] = 32;
			reasonCollection[MenuItemOptions.ShowDomain(31343)] = 33;
			reasonCollection[MenuItemOptions.ShowDomain(31346)] = 34;
			reasonCollection[MenuItemOptions.ShowDomain(31349)] = 35;
			reasonCollection[MenuItemOptions.ShowDomain(31352)] = 36;
			reasonCollection[MenuItemOptions.ShowDomain(31355)] = 37;
			reasonCollection[MenuItemOptions.ShowDomain(31358)] = 38;
			reasonCollection[MenuItemOptions.ShowDomain(31361)] = 39;
			// The arguments do not rise with the values. The value 166 here, and 163 for value 54,
			// sit far below the 31xxx run around them, so a key's value comes only from its line's
			// place in this list, not from the size of the argument.
			reasonCollection[MenuItemOptions.ShowDomain(166)] = 40;
			reasonCollection[MenuItemOptions.ShowDomain(31364)] = 41;
			reasonCollection[MenuItemOptions.ShowDomain(31367)] = 42;
			reasonCollection[MenuItemOptions.ShowDomain(31370)] = 43;
			reasonCollection[MenuItemOptions.ShowDomain(31373)] = 44;
			reasonCollection[MenuItemOptions.ShowDomain(31376)] = 45;
			reasonCollection[MenuItemOptions.ShowDomain(31379)] = 46;
			reasonCollection[MenuItemOptions.ShowDomain(31382)] = 47;
			reasonCollection[MenuItemOptions.ShowDomain(31385)] = 48;
			reasonCollection[MenuItemOptions.ShowDomain(31388)] = 49;
			reasonCollection[MenuItemOptions.ShowDomain(31391)] = 50;
			reasonCollection[MenuItemOptions.ShowDomain(31394)] = 51;
			reasonCollection[MenuItemOptions.ShowDomain(31397)] = 52;
			reasonCollection[MenuItemOptions.ShowDomain(31400)] = 53;
			reasonCollection[MenuItemOptions.ShowDomain(163)] = 54;
			reasonCollection[MenuItemOptions.ShowDomain(31403)] = 55;
			reasonCollection[MenuItemOptions.ShowDomain(31406)] = 56;
			reasonCollection[MenuItemOptions.ShowDomain(31409)] = 57;
			reasonCollection[MenuItemOptions.ShowDomain(31412)] = 58;
			reasonCollection[MenuItemOptions.ShowDomain(31415)] = 59;
			reasonCollection[MenuItemOptions.ShowDomain(31438)] = 60;
			reasonCollection[MenuItemOptions.ShowDomain(31457)] = 61;
			reasonCollection[MenuItemOptions.ShowDomain(31482)] = 62;
			reasonCollection[MenuItemOptions.ShowDomain(31505)] = 63;
			reasonCollection[MenuItemOptions.ShowDomain(32229)] = 64;
			reasonCollection[MenuItemOptions.ShowDomain(31545)] = 65;
			reasonCollection[MenuItemOptions.ShowDomain(31548)] = 66;
			reasonCollection[MenuItemOptions.ShowDomain(31551)] = 67;
			reasonCollection[MenuItemOptions.ShowDomain(31554)] = 68;
			reasonCollection[MenuItemOptions.ShowDomain(31557)] = 69;
			reasonCollection[MenuItemOptions.ShowDomain(31560)] = 70;
			reasonCollection[MenuItemOptions.ShowDomain(31563)] = 71;
			reasonCollection[MenuItemOptions.ShowDomain(31566)] = 72;
			reasonCollection[MenuItemOptions.ShowDomain(31569)] = 73;
			reasonCollection[MenuItemOptions.ShowDomain(31572)] = 74;
			reasonCollection[MenuItemOptions.ShowDomain(31575)] = 75;
			reasonCollection[MenuItemOptions.ShowDomain(31578)] = 76;
			reasonCollection[MenuItemOptions.ShowDomain(31581)] = 77;
			reasonCollection[MenuItemOptions.ShowDomain(31584)] = 78;
			reasonCollection[MenuItemOptions.ShowDomain(31587)] = 79;
			reasonCollection[MenuItemOptions.ShowDomain(31590)] = 80;
			reasonCollection[MenuItemOptions.ShowDomain(31593)] = 81;
			reasonCollection[MenuItemOptions.ShowDomain(31596)] = 82;
			reasonCollection[MenuItemOptions.ShowDomain(31599)] = 83;
			reasonCollection[MenuItemOptions.ShowDomain(31602)] = 84;
			reasonCollection[MenuItemOptions.ShowDomain(31605)] = 85;
			reasonCollection[MenuItemOptions.ShowDomain(31608)] = 86;
			reasonCollection[MenuItemOptions.ShowDomain(31611)] = 87;
			reasonCollection[MenuItemOptions.ShowDomain(31614)] = 88;
			reasonCollection[MenuItemOptions.ShowDomain(31617)] = 89;
			reasonCollection[MenuItemOptions.ShowDomain(31620)] = 90;
			reasonCollection[MenuItemOptions.ShowDomain(31623)] = 91;
			reasonCollection[MenuItemOptions.ShowDomain(31642)] = 92;
			reasonCollection[MenuItemOptions.ShowDomain(31649)] = 93;
			reasonCollection[MenuItemOptions.ShowDomain(31670)] = 94;
			// ShowDomain(32041) is also assigned for values 97, 109, 111, 112, 117 and 125. If
			// ShowDomain returns the same string for the same argument, each later line overwrites
			// the earlier one. That key then ends mapped to 125, and values 95, 97, 109, 111, 112
			// and 117 are never returned by a lookup of it.
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 95;
			reasonCollection[MenuItemOptions.ShowDomain(38015)] = 96;
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 97;
			reasonCollection[MenuItemOptions.ShowDomain(32054)] = 98;
			reasonCollection[MenuItemOptions.ShowDomain(31762)] = 99;
			reasonCollection[MenuItemOptions.ShowDomain(32083)] = 100;
			reasonCollection[MenuItemOptions.ShowDomain(32164)] = 101;
			reasonCollection[MenuItemOptions.ShowDomain(31961)] = 102;
			reasonCollection[MenuItemOptions.ShowDomain(31974)] = 103;
			reasonCollection[MenuItemOptions.ShowDomain(32251)] = 104;
			reasonCollection[MenuItemOptions.ShowDomain(32181)] = 105;
			reasonCollection[MenuItemOptions.ShowDomain(33275)] = 106;
			reasonCollection[MenuItemOptions.ShowDomain(31882)] = 107;
			reasonCollection[MenuItemOptions.ShowDomain(32483)] = 108;
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 109;
			reasonCollection[MenuItemOptions.ShowDomain(33388)] = 110;
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 111;
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 112;
			reasonCollection[MenuItemOptions.ShowDomain(31526)] = 113;
			reasonCollection[MenuItemOptions.ShowDomain(31031)] = 114;
			reasonCollection[MenuItemOptions.ShowDomain(31830)] = 115;
			reasonCollection[MenuItemOptions.ShowDomain(32108)] = 116;
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 117;
			reasonCollection[MenuItemOptions.ShowDomain(31948)] = 118;
			reasonCollection[MenuItemOptions.ShowDomain(32416)] = 119;
			reasonCollection[MenuItemOptions.ShowDomain(32272)] = 120;
			reasonCollection[MenuItemOptions.ShowDomain(32636)] = 121;
			reasonCollection[MenuItemOptions.ShowDomain(33740)] = 122;
			reasonCollection[MenuItemOptions.ShowDomain(31909)] = 123;
			reasonCollection[MenuItemOptions.ShowDomain(32561)] = 124;
			// This is the last line with argument 32041, so under the same-string case above, 125
			// is the value a lookup of that key returns. Reordering these lines would change which
			// value that key keeps.
			reasonCollection[MenuItemOptions.ShowDomain(32041)] = 125;
			reasonCollection[MenuItemOptions.ShowDomain(33853)] = 126;
			reasonCollection[MenuItemOptions.ShowDomain(33369)] = 127;
			reasonCollection[MenuItemOptions.ShowDomain(31691)] = 128;
			reasonCollection[MenuItemOptions.ShowDomain(31712)] = 129;
			reasonCollection[MenuItemOptions.ShowDomain(31721)] = 130;
			reasonCollection[MenuItemOptions.ShowDomain(31790)] = 131;
			reasonCollection[MenuItemOptions.ShowDomain(31755)] = 132;
			reasonCollection[MenuItemOptions.ShowDomain(32741)] = 133;
			reasonCollection[MenuItemOptions.ShowDomain(31775)] = 134;
			reasonCollection[MenuItemOptions.ShowDomain(32326)] = 135;
			reasonCollection[MenuItemOptions.ShowDomain(32917)] = 136;
			reasonCollection[MenuItemOptions.ShowDomain(32434)] = 137;
			reasonCollection[MenuItemOptions.ShowDomain(31855)] = 138;
			reasonCollection[MenuItemOptions.ShowDomain(32610)] = 139;
			reasonCollection[MenuItemOptions.ShowDomain(32855)] = 140;
			reasonCollection[MenuItemOptions.ShowDomain(32834)] = 141;
			reasonCollection[MenuItemOptions.ShowDomain(32283)] = 142;
			reasonCollection[MenuItemOptions.ShowDomain(32760)] = 143;
			reasonCollection[MenuItemOptions.ShowDomain(32677)] = 144;
			reasonCollection[MenuItemOptions.ShowDomain(32811)] = 145;
			reasonCollection[MenuItemOptions.ShowDomain(32890)] = 146;
			reasonCollection[MenuItemOptions.ShowDomain(32240)] = 147;
			reasonCollection[MenuItemOptions.ShowDomain(32631)] = 148;
			reasonCollection[MenuItemOptions.ShowDomain(32022)] = 149;
			reasonCollection[MenuItemOptions.ShowDomain(31993)] = 150;
			reasonCollection[MenuItemOptions.ShowDomain(32352)] = 151;
			reasonCollection[MenuItemOptions.ShowDomain(32587)] = 152;
			reasonCollection[MenuItemOptions.ShowDomain(32488)] = 153;
			reasonCollection[MenuItemOptions.ShowDomain(32135)] = 154;
			reasonCollection[MenuItemOptions.ShowDomain(32707)] = 155;
			reasonCollection[MenuItemOptions.ShowDomain(32662)] = 156;
			reasonCollection[MenuItemOptions.ShowDomain(32784)] = 157;
			// Arguments from here on range from about 31700 to 33900 in no sorted order. Changing
			// one argument changes only its own key, but giving a line a string already used
			// earlier silently moves that earlier key to this line's value.
			reasonCollection[MenuItemOptions.ShowDomain(32204)] = 158;
			reasonCollection[MenuItemOptions.ShowDomain(32991)] = 159;
			reasonCollection[MenuItemOptions.ShowDomain(32936)] = 160;
			reasonCollection[MenuItemOptions.ShowDomain(32949)] = 161;
			reasonCollection[MenuItemOptions.ShowDomain(33015)] = 162;
			reasonCollection[MenuItemOptions.ShowDomain(32972)] = 163;
			reasonCollection[MenuItemOptions.ShowDomain(33004)] = 164;
			reasonCollection[MenuItemOptions.ShowDomain(32429)] = 165;
			reasonCollection[MenuItemOptions.ShowDomain(33028)] = 166;
			reasonCollection[MenuItemOptions.ShowDomain(33100)] = 167;
			reasonCollection[MenuItemOptions.ShowDomain(33045)] = 168;
			reasonCollection[MenuItemOptions.ShowDomain(33058)] = 169;
			reasonCollection[MenuItemOptions.ShowDomain(33081)] = 170;
			reasonCollection[MenuItemOptions.ShowDomain(33168)] = 171;
			reasonCollection[MenuItemOptions.ShowDomain(33113)] = 172;
			reasonCollection[MenuItemOptions.ShowDomain(33126)] = 173;
			reasonCollection[MenuItemOptions.ShowDomain(33149)] = 174;
			reasonCollection[MenuItemOptions.ShowDomain(32655)] = 175;
			reasonCollection[MenuItemOptions.ShowDomain(33181)] = 176;
			reasonCollection[MenuItemOptions.ShowDomain(33249)] = 177;
			reasonCollection[MenuItemOptions.ShowDomain(33194)] = 178;
			reasonCollection[MenuItemOptions.ShowDomain(33207)] = 179;
			reasonCollection[MenuItemOptions.ShowDomain(33262)] = 180;
			reasonCollection[MenuItemOptions.ShowDomain(33230)] = 181;
			reasonCollection[MenuItemOptions.ShowDomain(32873)] = 182;
			reasonCollection[MenuItemOptions.ShowDomain(32470)] = 183;
			reasonCollection[MenuItemOptions.ShowDomain(33343)] = 184;
			reasonCollection[MenuItemOptions.ShowDomain(33288)] = 185;
			reasonCollection[MenuItemOptions.ShowDomain(33301)] = 186;
			reasonCollection[MenuItemOptions.ShowDomain(33324)] = 187;
			// A lookup for a string that no line produced throws KeyNotFoundException through the
			// indexer, or returns false through TryGetValue. Nothing here adds a fallback entry
			// for unknown strings.
			reasonCollection[MenuItemOptions.ShowDomain(33356)] = 188;
			reasonCollection[MenuItemOptions.ShowDomain(32696)] = 189;
			reasonCollection[MenuItemOptions.ShowDomain(32566)] = 190;
			reasonCollection[MenuItemOptions.ShowDomain(33456)] = 191;
			reasonCollection[MenuItemOptions.ShowDomain(33401)] = 192;
			reasonCollection[MenuItemOptions.ShowDomain(33414)] = 193;
			reasonCollection[MenuItemOptions.ShowDomain(33480)] = 194;
			reasonCollection[MenuItemOptions.ShowDomain(33437)] = 195;
			reasonCollection[MenuItemOptions.ShowDomain(33469)] = 196;
			reasonCollection[MenuItemOptions.ShowDomain(32513)] = 197;
			reasonCollection[MenuItemOptions.ShowDomain(33493)] = 198;
			reasonCollection[MenuItemOptions.ShowDomain(33565)] = 199;
			reasonCollection[MenuItemOptions.ShowDomain(33510)] = 200;
			reasonCollection[MenuItemOptions.ShowDomain(33523)] = 201;
			reasonCollection[MenuItemOptions.ShowDomain(33546)] = 202;
			reasonCollection[MenuItemOptions.ShowDomain(33633)] = 203;
			reasonCollection[MenuItemOptions.ShowDomain(33578)] = 204;
			reasonCollection[MenuItemOptions.ShowDomain(33591)] = 205;
			reasonCollection[MenuItemOptions.ShowDomain(33614)] = 206;
			reasonCollection[MenuItemOptions.ShowDomain(32866)] = 207;
			reasonCollection[MenuItemOptions.ShowDomain(33646)] = 208;
			reasonCollection[MenuItemOptions.ShowDomain(33714)] = 209;
			reasonCollection[MenuItemOptions.ShowDomain(33659)] = 210;
			reasonCollection[MenuItemOptions.ShowDomain(33672)] = 211;
			reasonCollection[MenuItemOptions.ShowDomain(33727)] = 212;
			reasonCollection[MenuItemOptions.ShowDomain(33695)] = 213;
			reasonCollection[MenuItemOptions.ShowDomain(32728)] = 214;
			reasonCollection[MenuItemOptions.ShowDomain(32548)] = 215;
			reasonCollection[MenuItemOptions.ShowDomain(33808)] = 216;
			reasonCollection[MenuItemOptions.ShowDomain(33753)] = 217;
			reasonCollection[MenuItemOptions.ShowDomain(33766)] = 218;
			reasonCollection[MenuItemOptions.ShowDomain(33789)] = 219;
			reasonCollection[MenuItemOptions.ShowDomain(33821)] = 220;
			reasonCollection[MenuItemOptions.ShowDomain(32773)] = 221;
			// This is the last entry, with value 222. The table ends with at most 223 keys, and
			// fewer whenever ShowDomain returns a string already present. Because the values were
			// written in order, 222 is the largest value any lookup can return. The returned
			// values can have gaps where a key was overwritten, so code must not assume that every
			// number from 0 to 222 maps back to a key.
			reasonCollection[MenuItemOptions.ShowDomain(33834)] = 222;
		}
	}
}
