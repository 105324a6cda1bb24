/*
 * Builds a static lookup from strings, each returned by ClientSettings.UnregisterIcon for an
 * integer argument, to integer indexes from 0 to 222. ClearClient throws away whatever dictionary
 * firstValues held and fills a new one in a fixed order. The index for each string is the literal
 * written beside it, not anything derived from the argument. Because the field is reassigned
 * before it is filled, any reader of firstValues during the call sees the new, partly filled
 * dictionary rather than the old one.
 */
using Android.App;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ResourceContext : QueueCollection
	{
		/// <summary>
		/// Replaces the shared static firstValues rather than clearing it. Any caller still holding
		/// the previous dictionary keeps its old contents. Repeated calls rebuild the same mapping
		/// from scratch and make every UnregisterIcon call again.
		/// </summary>
		private static void ClearClient()
		{
			// A new Dictionary<string, int> with the default comparer matches keys by ordinal,
			// case-sensitive string equality. Two keys that differ only in case therefore stay
			// separate entries.
			firstValues = new Dictionary<string, int>();
			// Every write uses the indexer rather than Add, so an equal key never throws: the
			// later write silently replaces the earlier value. A null key does throw
			// ArgumentNullException, which stops the method with only the entries before it in
			// place.
			firstValues[ClientSettings.UnregisterIcon(30922)] = 0;
			firstValues[ClientSettings.UnregisterIcon(30933)] = 1;
			firstValues[ClientSettings.UnregisterIcon(30946)] = 2;
			firstValues[ClientSettings.UnregisterIcon(30963)] = 3;
			firstValues[ClientSettings.UnregisterIcon(30984)] = 4;
			firstValues[ClientSettings.UnregisterIcon(30997)] = 5;
			firstValues[ClientSettings.UnregisterIcon(31012)] = 6;
			// The index is the position in this sequence, not the order of the arguments. Here
			// 31807 gets 7 although its neighbours are 31012 and 31052. Sorting or regrouping
			// these lines would change which string receives which index.
			firstValues[ClientSettings.UnregisterIcon(31807)] = 7;
			firstValues[ClientSettings.UnregisterIcon(31052)] = 8;
			firstValues[ClientSettings.UnregisterIcon(31071)] = 9;
			firstValues[ClientSettings.UnregisterIcon(31092)] = 10;
			firstValues[ClientSettings.UnregisterIcon(31109)] = 11;
			firstValues[ClientSettings.UnregisterIcon(31118)] = 12;
			firstValues[ClientSettings.UnregisterIcon(31129)] = 13;
			firstValues[ClientSettings.UnregisterIcon(31142)] = 14;
			firstValues[ClientSettings.UnregisterIcon(31155)] = 15;
			firstValues[ClientSettings.UnregisterIcon(31166)] = 16;
			firstValues[ClientSettings.UnregisterIcon(31175)] = 17;
			firstValues[ClientSettings.UnregisterIcon(31182)] = 18;
			firstValues[ClientSettings.UnregisterIcon(31189)] = 19;
			firstValues[ClientSettings.UnregisterIcon(31200)] = 20;
			firstValues[ClientSettings.UnregisterIcon(31209)] = 21;
			firstValues[ClientSettings.UnregisterIcon(31218)] = 22;
			firstValues[ClientSettings.UnregisterIcon(31225)] = 23;
			firstValues[ClientSettings.UnregisterIcon(31236)] = 24;
			firstValues[ClientSettings.UnregisterIcon(31247)] = 25;
			firstValues[ClientSettings.UnregisterIcon(31256)] = 26;
			firstValues[ClientSettings.UnregisterIcon(31267)] = 27;
			firstValues[ClientSettings.UnregisterIcon(31286)] = 28;
			firstValues[ClientSettings.UnregisterIcon(31295)] = 29;
			firstValues[ClientSettings.UnregisterIcon(31306)] = 30;
			firstValues[ClientSettings.UnregisterIcon(31321)] = 31;
			firstValues[ClientSettings.UnregisterIcon(31338)] = 32;
			firstValues[ClientSettings.UnregisterIcon(31343)] = 33;
			firstValues[ClientSettings.UnregisterIcon(31346)] = 34;
			firstValues[ClientSettings.UnregisterIcon(31349)] = 35;
			firstValues[ClientSettings.UnregisterIcon(31352)] = 36;
			firstValues[ClientSettings.UnregisterIcon(31355)] = 37;
			firstValues[ClientSettings.UnregisterIcon(31358)] = 38;
			firstValues[ClientSettings.UnregisterIcon(31361)] = 39;
			// Small arguments such as 166 here and 163 further down are mixed in with the larger
			// ones. They take their index, 40 and 54, purely from where they sit in the sequence.
			firstValues[ClientSettings.UnregisterIcon(166)] = 40;
			firstValues[ClientSettings.UnregisterIcon(31364)] = 41;
			firstValues[ClientSettings.UnregisterIcon(31367)] = 42;
			firstValues[ClientSettings.UnregisterIcon(31370)] = 43;
			firstValues[ClientSettings.UnregisterIcon(31373)] = 44;
			firstValues[ClientSettings.UnregisterIcon(31376)] = 45;
			firstValues[ClientSettings.UnregisterIcon(31379)] = 46;
			firstValues[ClientSettings.UnregisterIcon(31382)] = 47;
			firstValues[ClientSettings.UnregisterIcon(31385)] = 48;
			firstValues[ClientSettings.UnregisterIcon(31388)] = 49;
			firstValues[ClientSettings.UnregisterIcon(31391)] = 50;
			firstValues[ClientSettings.UnregisterIcon(31394)] = 51;
			firstValues[ClientSettings.UnregisterIcon(31397)] = 52;
			firstValues[ClientSettings.UnregisterIcon(31400)] = 53;
			firstValues[ClientSettings.UnregisterIcon(163)] = 54;
			firstValues[ClientSettings.UnregisterIcon(31403)] = 55;
			firstValues[ClientSettings.UnregisterIcon(31406)] = 56;
			firstValues[ClientSettings.UnregisterIcon(31409)] = 57;
			firstValues[ClientSettings.UnregisterIcon(31412)] = 58;
			firstValues[ClientSettings.UnregisterIcon(31415)] = 59;
			firstValues[ClientSettings.UnregisterIcon(31438)] = 60;
			firstValues[ClientSettings.UnregisterIcon(31457)] = 61;
			firstValues[ClientSettings.UnregisterIcon(31482)] = 62;
			firstValues[ClientSettings.UnregisterIcon(31505)] = 63;
			// Changing a literal on the right changes the index the rest of the program gets for
			// that string. Changing the argument changes which string is stored. Values are
			// literals, so inserting a line shifts no other entry.
			firstValues[ClientSettings.UnregisterIcon(32229)] = 64;
			firstValues[ClientSettings.UnregisterIcon(31545)] = 65;
			firstValues[ClientSettings.UnregisterIcon(31548)] = 66;
			firstValues[ClientSettings.UnregisterIcon(31551)] = 67;
			firstValues[ClientSettings.UnregisterIcon(31554)] = 68;
			firstValues[ClientSettings.UnregisterIcon(31557)] = 69;
			firstValues[ClientSettings.UnregisterIcon(31560)] = 70;
			firstValues[ClientSettings.UnregisterIcon(31563)] = 71;
			firstValues[ClientSettings.UnregisterIcon(31566)] = 72;
			firstValues[ClientSettings.UnregisterIcon(31569)] = 73;
			firstValues[ClientSettings.UnregisterIcon(31572)] = 74;
			firstValues[ClientSettings.UnregisterIcon(31575)] = 75;
			firstValues[ClientSettings.UnregisterIcon(31578)] = 76;
			firstValues[ClientSettings.UnregisterIcon(31581)] = 77;
			firstValues[ClientSettings.UnregisterIcon(31584)] = 78;
			firstValues[ClientSettings.UnregisterIcon(31587)] = 79;
			firstValues[ClientSettings.UnregisterIcon(31590)] = 80;
			firstValues[ClientSettings.UnregisterIcon(31593)] = 81;
			firstValues[ClientSettings.UnregisterIcon(31596)] = 82;
			firstValues[ClientSettings.UnregisterIcon(31599)] = 83;
			firstValues[ClientSettings.UnregisterIcon(31602)] = 84;
			firstValues[ClientSettings.UnregisterIcon(31605)] = 85;
			firstValues[ClientSettings.UnregisterIcon(31608)] = 86;
			firstValues[ClientSettings.UnregisterIcon(31611)] = 87;
			firstValues[ClientSettings.UnregisterIcon(31614)] = 88;
			firstValues[ClientSettings.UnregisterIcon(31617)] = 89;
			firstValues[ClientSettings.UnregisterIcon(31620)] = 90;
			firstValues[ClientSettings.UnregisterIcon(31623)] = 91;
			firstValues[ClientSettings.UnregisterIcon(31642)] = 92;
			firstValues[ClientSettings.UnregisterIcon(31649)] = 93;
			firstValues[ClientSettings.UnregisterIcon(31670)] = 94;
			// The argument 32041 first appears here with 95. If UnregisterIcon returns equal
			// strings for equal arguments, the same key is overwritten at 97, 109, 111, 112, 117
			// and finally 125. In that case it ends at 125, and no key is left mapping to 95, 97,
			// 109, 111, 112 or 117.
			firstValues[ClientSettings.UnregisterIcon(32041)] = 95;
			// A 38015 argument sits well outside the span of its neighbours, but it is handled
			// like any other entry. Its string maps to 96.
			firstValues[ClientSettings.UnregisterIcon(38015)] = 96;
			// Second write for 32041. Traced in order, the key holds 95 after the line above the
			// previous one and 97 after this line. Later writes keep replacing it.
			firstValues[ClientSettings.UnregisterIcon(32041)] = 97;
			firstValues[ClientSettings.UnregisterIcon(32054)] = 98;
			firstValues[ClientSettings.UnregisterIcon(31762)] = 99;
			firstValues[ClientSettings.UnregisterIcon(32083)] = 100;
			firstValues[ClientSettings.UnregisterIcon(32164)] = 101;
			firstValues[ClientSettings.UnregisterIcon(31961)] = 102;
			firstValues[ClientSettings.UnregisterIcon(31974)] = 103;
			firstValues[ClientSettings.UnregisterIcon(32251)] = 104;
			firstValues[ClientSettings.UnregisterIcon(32181)] = 105;
			// From about here the arguments jump around in no sorted order. The mapping only holds
			// if each line keeps both its argument and its literal together.
			firstValues[ClientSettings.UnregisterIcon(33275)] = 106;
			firstValues[ClientSettings.UnregisterIcon(31882)] = 107;
			firstValues[ClientSettings.UnregisterIcon(32483)] = 108;
			// Repeat of 32041 with 109. Like the others it is overwritten again lower down, so
			// only the last write for this argument survives.
			firstValues[ClientSettings.UnregisterIcon(32041)] = 109;
			firstValues[ClientSettings.UnregisterIcon(33388)] = 110;
			firstValues[ClientSettings.UnregisterIcon(32041)] = 111;
			firstValues[ClientSettings.UnregisterIcon(32041)] = 112;
			firstValues[ClientSettings.UnregisterIcon(31526)] = 113;
			firstValues[ClientSettings.UnregisterIcon(31031)] = 114;
			firstValues[ClientSettings.UnregisterIcon(31830)] = 115;
			firstValues[ClientSettings.UnregisterIcon(32108)] = 116;
			firstValues[ClientSettings.UnregisterIcon(32041)] = 117;
			firstValues[ClientSettings.UnregisterIcon(31948)] = 118;
			firstValues[ClientSettings.UnregisterIcon(32416)] = 119;
			firstValues[ClientSettings.UnregisterIcon(32272)] = 120;
			firstValues[ClientSettings.UnregisterIcon(32636)] = 121;
			firstValues[ClientSettings.UnregisterIcon(33740)] = 122;
			firstValues[ClientSettings.UnregisterIcon(31909)] = 123;
			firstValues[ClientSettings.UnregisterIcon(32561)] = 124;
			// Last write for 32041. Under the same assumption as above, this 125 is the value the
			// finished dictionary holds for that string.
			firstValues[ClientSettings.UnregisterIcon(32041)] = 125;
			firstValues[ClientSettings.UnregisterIcon(33853)] = 126;
			firstValues[ClientSettings.UnregisterIcon(33369)] = 127;
			firstValues[ClientSettings.UnregisterIcon(31691)] = 128;
			firstValues[ClientSettings.UnregisterIcon(31712)] = 129;
			firstValues[ClientSettings.UnregisterIcon(31721)] = 130;
			firstValues[ClientSettings.UnregisterIcon(31790)] = 131;
			firstValues[ClientSettings.UnregisterIcon(31755)] = 132;
			firstValues[ClientSettings.UnregisterIcon(32741)] = 133;
			firstValues[ClientSettings.UnregisterIcon(31775)] = 134;
			firstValues[ClientSettings.UnregisterIcon(32326)] = 135;
			firstValues[ClientSettings.UnregisterIcon(32917)] = 136;
			firstValues[ClientSettings.UnregisterIcon(32434)] = 137;
			firstValues[ClientSettings.UnregisterIcon(31855)] = 138;
			firstValues[ClientSettings.UnregisterIcon(32610)] = 139;
			// 31129 was already written with 13 near the top. If it yields the same string again,
			// the key moves from 13 to 140, leaving 13 with no key. Code reading these values
			// should not assume every index from 0 to 222 is present.
			firstValues[ClientSettings.UnregisterIcon(31129)] = 140;
			firstValues[ClientSettings.UnregisterIcon(32834)] = 141;
			firstValues[ClientSettings.UnregisterIcon(32283)] = 142;
			firstValues[ClientSettings.UnregisterIcon(32760)] = 143;
			firstValues[ClientSettings.UnregisterIcon(32677)] = 144;
			firstValues[ClientSettings.UnregisterIcon(32811)] = 145;
			firstValues[ClientSettings.UnregisterIcon(32890)] = 146;
			firstValues[ClientSettings.UnregisterIcon(32240)] = 147;
			// The arguments 32631 and 32636 differ by a few units yet map to far-apart indexes,
			// 148 and 121. Closeness of arguments says nothing about closeness of indexes.
			firstValues[ClientSettings.UnregisterIcon(32631)] = 148;
			firstValues[ClientSettings.UnregisterIcon(32022)] = 149;
			firstValues[ClientSettings.UnregisterIcon(31993)] = 150;
			firstValues[ClientSettings.UnregisterIcon(32352)] = 151;
			firstValues[ClientSettings.UnregisterIcon(32587)] = 152;
			firstValues[ClientSettings.UnregisterIcon(32488)] = 153;
			firstValues[ClientSettings.UnregisterIcon(32135)] = 154;
			firstValues[ClientSettings.UnregisterIcon(32707)] = 155;
			firstValues[ClientSettings.UnregisterIcon(32662)] = 156;
			firstValues[ClientSettings.UnregisterIcon(32784)] = 157;
			firstValues[ClientSettings.UnregisterIcon(32204)] = 158;
			firstValues[ClientSettings.UnregisterIcon(32991)] = 159;
			firstValues[ClientSettings.UnregisterIcon(32936)] = 160;
			firstValues[ClientSettings.UnregisterIcon(32949)] = 161;
			firstValues[ClientSettings.UnregisterIcon(33015)] = 162;
			firstValues[ClientSettings.UnregisterIcon(32972)] = 163;
			firstValues[ClientSettings.UnregisterIcon(33004)] = 164;
			firstValues[ClientSettings.UnregisterIcon(32429)] = 165;
			firstValues[ClientSettings.UnregisterIcon(33028)] = 166;
			firstValues[ClientSettings.UnregisterIcon(33100)] = 167;
			firstValues[ClientSettings.UnregisterIcon(33045)] = 168;
			firstValues[ClientSettings.UnregisterIcon(33058)] = 169;
			firstValues[ClientSettings.UnregisterIcon(33081)] = 170;
			firstValues[ClientSettings.UnregisterIcon(33168)] = 171;
			firstValues[ClientSettings.UnregisterIcon(33113)] = 172;
			firstValues[ClientSettings.UnregisterIcon(33126)] = 173;
			firstValues[ClientSettings.UnregisterIcon(33149)] = 174;
			firstValues[ClientSettings.UnregisterIcon(32655)] = 175;
			firstValues[ClientSettings.UnregisterIcon(33181)] = 176;
			firstValues[ClientSettings.UnregisterIcon(33249)] = 177;
			firstValues[ClientSettings.UnregisterIcon(33194)] = 178;
			firstValues[ClientSettings.UnregisterIcon(33207)] = 179;
			firstValues[ClientSettings.UnregisterIcon(33262)] = 180;
			firstValues[ClientSettings.UnregisterIcon(33230)] = 181;
			firstValues[ClientSettings.UnregisterIcon(32873)] = 182;
			firstValues[ClientSettings.UnregisterIcon(32470)] = 183;
			firstValues[ClientSettings.UnregisterIcon(33343)] = 184;
			firstValues[ClientSettings.UnregisterIcon(33288)] = 185;
			firstValues[ClientSettings.UnregisterIcon(33301)] = 186;
			firstValues[ClientSettings.UnregisterIcon(33324)] = 187;
			// Entries from here to the end follow the same pattern, each assigning the next
			// consecutive literal. A new entry appended below would naturally take 223.
			firstValues[ClientSettings.UnregisterIcon(33356)] = 188;
			firstValues[ClientSettings.UnregisterIcon(32696)] = 189;
			firstValues[ClientSettings.UnregisterIcon(32566)] = 190;
			firstValues[ClientSettings.UnregisterIcon(33456)] = 191;
			firstValues[ClientSettings.UnregisterIcon(33401)] = 192;
			firstValues[ClientSettings.UnregisterIcon(33414)] = 193;
			firstValues[ClientSettings.UnregisterIcon(33480)] = 194;
			firstValues[ClientSettings.UnregisterIcon(33437)] = 195;
			firstValues[ClientSettings.UnregisterIcon(33469)] = 196;
			firstValues[ClientSettings.UnregisterIcon(32513)] = 197;
			firstValues[ClientSettings.UnregisterIcon(33493)] = 198;
			firstValues[ClientSettings.UnregisterIcon(33565)] = 199;
			firstValues[ClientSettings.UnregisterIcon(33510)] = 200;
			firstValues[ClientSettings.UnregisterIcon(33523)] = 201;
			firstValues[ClientSettings.UnregisterIcon(33546)] = 202;
			firstValues[ClientSettings.UnregisterIcon(33633)] = 203;
			firstValues[ClientSettings.UnregisterIcon(33578)] = 204;
			firstValues[ClientSettings.UnregisterIcon(33591)] = 205;
			firstValues[ClientSettings.UnregisterIcon(33614)] = 206;
			firstValues[ClientSettings.UnregisterIcon(32866)] = 207;
			firstValues[ClientSettings.UnregisterIcon(33646)] = 208;
			firstValues[ClientSettings.UnregisterIcon(33714)] = 209;
			firstValues[ClientSettings.UnregisterIcon(33659)] = 210;
			firstValues[ClientSettings.UnregisterIcon(33672)] = 211;
			firstValues[ClientSettings.UnregisterIcon(33727)] = 212;
			firstValues[ClientSettings.UnregisterIcon(33695)] = 213;
			firstValues[ClientSettings.UnregisterIcon(32728)] = 214;
			firstValues[ClientSettings.UnregisterIcon(32548)] = 215;
			firstValues[ClientSettings.UnregisterIcon(33808)] = 216;
			firstValues[ClientSettings.UnregisterIcon(33753)] = 217;
			firstValues[ClientSettings.UnregisterIcon(33766)] = 218;
			firstValues[ClientSettings.UnregisterIcon(33789)] = 219;
			firstValues[ClientSettings.UnregisterIcon(33821)] = 220;
			firstValues[ClientSettings.UnregisterIcon(32773)] = 221;
			// 222 is the highest value written. Because some arguments repeat, the dictionary can
			// end with fewer than 223 entries. Code should check firstValues.Count or use
			// TryGetValue rather than assume one entry per line.
			firstValues[ClientSettings.UnregisterIcon(33834)] = 222;
		}
	}
}
