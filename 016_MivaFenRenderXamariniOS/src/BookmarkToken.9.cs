/*
 * Builds a shared string-to-integer lookup for BookmarkToken. AddStub replaces the static
 * lastTimer field with a new Dictionary<string, int>. For each number in a fixed list, it stores
 * the string that PageSerializer.UpdateCommand returns for that number, paired with the entry's
 * position in the list, counting up from 0 to 222. Afterwards, code elsewhere in the partial class
 * can read lastTimer to turn one of those strings into its position. Reads that rely on these
 * entries need AddStub to have run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	partial class  BookmarkToken : PluginInvoker
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is on the static lastTimer, so every
		/// BookmarkToken sees the same map. Calling it again discards the previous dictionary and
		/// rebuilds it from scratch. Any code that kept a reference to the old dictionary still
		/// holds that old object, not the new one.
		/// </summary>
		private static void AddStub()
		{
			// The field is assigned the empty dictionary before any entry is added. If a later
			// UpdateCommand call throws, or returns null (the Dictionary indexer rejects a null
			// key with ArgumentNullException), lastTimer is left holding only the entries made
			// before that point. Keys use the default string comparison, which is ordinal and
			// case-sensitive.
			lastTimer = new Dictionary<string, int>();
			// Each line uses the indexer rather than Add, so a key that is already present has its
			// number replaced instead of raising an exception. The stored number is the line's
			// place in the sequence. For example, the string for 30922 maps to 0 and the one for
			// 30963 maps to 3, as long as no later line produces the same string.
			lastTimer[PageSerializer.UpdateCommand(30922)] = 0;
			lastTimer[PageSerializer.UpdateCommand(30933)] = 1;
			lastTimer[PageSerializer.UpdateCommand(30946)] = 2;
			lastTimer[PageSerializer.UpdateCommand(30963)] = 3;
			lastTimer[PageSerializer.UpdateCommand(30984)] = 4;
			lastTimer[PageSerializer.UpdateCommand(30997)] = 5;
			lastTimer[PageSerializer.UpdateCommand(31012)] = 6;
			// The argument numbers do not rise steadily (31807 here sits between 31012 and 31052).
			// Only the stored value follows the order of the lines; the argument is just passed
			// through to UpdateCommand.
			lastTimer[PageSerializer.UpdateCommand(31807)] = 7;
			lastTimer[PageSerializer.UpdateCommand(31052)] = 8;
			lastTimer[PageSerializer.UpdateCommand(31071)] = 9;
			lastTimer[PageSerializer.UpdateCommand(31092)] = 10;
			lastTimer[PageSerializer.UpdateCommand(31109)] = 11;
			lastTimer[PageSerializer.UpdateCommand(31118)] = 12;
			// Argument 31129 is passed again further down, with value 140. If both calls return
			// the same string, the later line wins and this key ends up mapped to 140, not 13.
			lastTimer[PageSerializer.UpdateCommand(31129)] = 13;
			lastTimer[PageSerializer.UpdateCommand(31142)] = 14;
			lastTimer[PageSerializer.UpdateCommand(31155)] = 15;
			lastTimer[PageSerializer.UpdateCommand(31166)] = 16;
			lastTimer[PageSerializer.UpdateCommand(31175)] = 17;
			lastTimer[PageSerializer.UpdateCommand(31182)] = 18;
			lastTimer[PageSerializer.UpdateCommand(31189)] = 19;
			lastTimer[PageSerializer.UpdateCommand(31200)] = 20;
			lastTimer[PageSerializer.UpdateCommand(31209)] = 21;
			lastTimer[PageSerializer.UpdateCommand(31218)] = 22;
			lastTimer[PageSerializer.UpdateCommand(31225)] = 23;
			lastTimer[PageSerializer.UpdateCommand(31236)] = 24;
			lastTimer[PageSerializer.UpdateCommand(31247)] = 25;
			lastTimer[PageSerializer.UpdateCommand(31256)] = 26;
			lastTimer[PageSerializer.UpdateCommand(31267)] = 27;
			lastTimer[PageSerializer.UpdateCommand(31286)] = 28;
			lastTimer[PageSerializer.UpdateCommand(31295)] = 29;
			lastTimer[PageSerializer.UpdateCommand(31306)] = 30;
			lastTimer[PageSerializer.UpdateCommand(31321)] = 31;
			lastTimer[PageSerializer.UpdateCommand(31338)] = 32;
			lastTimer[PageSerializer.UpdateCommand(31343)] = 33;
			lastTimer[PageSerializer.UpdateCommand(31346)] = 34;
			lastTimer[PageSerializer.UpdateCommand(31349)] = 35;
			lastTimer[PageSerializer.UpdateCommand(31352)] = 36;
			lastTimer[PageSerializer.UpdateCommand(31355)] = 37;
			lastTimer[PageSerializer.UpdateCommand(31358)] = 38;
			lastTimer[PageSerializer.UpdateCommand(31361)] = 39;
			// Small arguments such as 166 here, and 163 at value 54, go through the same call as
			// the five-digit ones; this method treats them no differently.
			lastTimer[PageSerializer.UpdateCommand(166)] = 40;
			lastTimer[PageSerializer.UpdateCommand(31364)] = 41;
			lastTimer[PageSerializer.UpdateCommand(31367)] = 42;
			lastTimer[PageSerializer.UpdateCommand(31370)] = 43;
			lastTimer[PageSerializer.UpdateCommand(31373)] = 44;
			lastTimer[PageSerializer.UpdateCommand(31376)] = 45;
			lastTimer[PageSerializer.UpdateCommand(31379)] = 46;
			lastTimer[PageSerializer.UpdateCommand(31382)] = 47;
			lastTimer[PageSerializer.UpdateCommand(31385)] = 48;
			lastTimer[PageSerializer.UpdateCommand(31388)] = 49;
			lastTimer[PageSerializer.UpdateCommand(31391)] = 50;
			lastTimer[PageSerializer.UpdateCommand(31394)] = 51;
			lastTimer[PageSerializer.UpdateCommand(31397)] = 52;
			lastTimer[PageSerializer.UpdateCommand(31400)] = 53;
			lastTimer[PageSerializer.UpdateCommand(163)] = 54;
			lastTimer[PageSerializer.UpdateCommand(31403)] = 55;
			lastTimer[PageSerializer.UpdateCommand(31406)] = 56;
			lastTimer[PageSerializer.UpdateCommand(31409)] = 57;
			lastTimer[PageSerializer.UpdateCommand(31412)] = 58;
			lastTimer[PageSerializer.UpdateCommand(31415)] = 59;
			lastTimer[PageSerializer.UpdateCommand(31438)] = 60;
			lastTimer[PageSerializer.UpdateCommand(31457)] = 61;
			lastTimer[PageSerializer.UpdateCommand(31482)] = 62;
			lastTimer[PageSerializer.UpdateCommand(31505)] = 63;
			lastTimer[PageSerializer.UpdateCommand(32229)] = 64;
			lastTimer[PageSerializer.UpdateCommand(31545)] = 65;
			lastTimer[PageSerializer.UpdateCommand(31548)] = 66;
			lastTimer[PageSerializer.UpdateCommand(31551)] = 67;
			lastTimer[PageSerializer.UpdateCommand(31554)] = 68;
			lastTimer[PageSerializer.UpdateCommand(31557)] = 69;
			lastTimer[PageSerializer.UpdateCommand(31560)] = 70;
			lastTimer[PageSerializer.UpdateCommand(31563)] = 71;
			lastTimer[PageSerializer.UpdateCommand(31566)] = 72;
			lastTimer[PageSerializer.UpdateCommand(31569)] = 73;
			lastTimer[PageSerializer.UpdateCommand(31572)] = 74;
			lastTimer[PageSerializer.UpdateCommand(31575)] = 75;
			lastTimer[PageSerializer.UpdateCommand(31578)] = 76;
			lastTimer[PageSerializer.UpdateCommand(31581)] = 77;
			lastTimer[PageSerializer.UpdateCommand(31584)] = 78;
			lastTimer[PageSerializer.UpdateCommand(31587)] = 79;
			lastTimer[PageSerializer.UpdateCommand(31590)] = 80;
			lastTimer[PageSerializer.UpdateCommand(31593)] = 81;
			lastTimer[PageSerializer.UpdateCommand(31596)] = 82;
			lastTimer[PageSerializer.UpdateCommand(31599)] = 83;
			lastTimer[PageSerializer.UpdateCommand(31602)] = 84;
			lastTimer[PageSerializer.UpdateCommand(31605)] = 85;
			lastTimer[PageSerializer.UpdateCommand(31608)] = 86;
			lastTimer[PageSerializer.UpdateCommand(31611)] = 87;
			lastTimer[PageSerializer.UpdateCommand(31614)] = 88;
			lastTimer[PageSerializer.UpdateCommand(31617)] = 89;
			lastTimer[PageSerializer.UpdateCommand(31620)] = 90;
			lastTimer[PageSerializer.UpdateCommand(31623)] = 91;
			lastTimer[PageSerializer.UpdateCommand(31642)] = 92;
			lastTimer[PageSerializer.UpdateCommand(31649)] = 93;
			lastTimer[PageSerializer.UpdateCommand(31670)] = 94;
			// From here on, argument 32041 is passed at values 95, 97, 109, 111, 112, 117 and 125.
			// If UpdateCommand gives the same string each time, that key is written seven times
			// and finally holds 125. In that case the map ends with fewer distinct keys than the
			// 223 lines suggest.
			lastTimer[PageSerializer.UpdateCommand(32041)] = 95;
			lastTimer[PageSerializer.UpdateCommand(38015)] = 96;
			lastTimer[PageSerializer.UpdateCommand(32041)] = 97;
			lastTimer[PageSerializer.UpdateCommand(32054)] = 98;
			lastTimer[PageSerializer.UpdateCommand(31762)] = 99;
			lastTimer[PageSerializer.UpdateCommand(32083)] = 100;
			lastTimer[PageSerializer.UpdateCommand(32164)] = 101;
			lastTimer[PageSerializer.UpdateCommand(31961)] = 102;
			lastTimer[PageSerializer.UpdateCommand(31974)] = 103;
			lastTimer[PageSerializer.UpdateCommand(32251)] = 104;
			lastTimer[PageSerializer.UpdateCommand(32181)] = 105;
			lastTimer[PageSerializer.UpdateCommand(33275)] = 106;
			lastTimer[PageSerializer.UpdateCommand(31882)] = 107;
			lastTimer[PageSerializer.UpdateCommand(32483)] = 108;
			lastTimer[PageSerializer.UpdateCommand(32041)] = 109;
			lastTimer[PageSerializer.UpdateCommand(33388)] = 110;
			lastTimer[PageSerializer.UpdateCommand(32041)] = 111;
			lastTimer[PageSerializer.UpdateCommand(32041)] = 112;
			lastTimer[PageSerializer.UpdateCommand(31526)] = 113;
			lastTimer[PageSerializer.UpdateCommand(31031)] = 114;
			lastTimer[PageSerializer.UpdateCommand(31830)] = 115;
			lastTimer[PageSerializer.UpdateCommand(32108)] = 116;
			lastTimer[PageSerializer.UpdateCommand(32041)] = 117;
			lastTimer[PageSerializer.UpdateCommand(31948)] = 118;
			lastTimer[PageSerializer.UpdateCommand(32416)] = 119;
			lastTimer[PageSerializer.UpdateCommand(32272)] = 120;
			lastTimer[PageSerializer.UpdateCommand(32636)] = 121;
			lastTimer[PageSerializer.UpdateCommand(33740)] = 122;
			lastTimer[PageSerializer.UpdateCommand(31909)] = 123;
			lastTimer[PageSerializer.UpdateCommand(32561)] = 124;
			// This is the last line that passes 32041, so if those calls share one string, 125 is
			// the value that key keeps once the method returns.
			lastTimer[PageSerializer.UpdateCommand(32041)] = 125;
			lastTimer[PageSerializer.UpdateCommand(33853)] = 126;
			lastTimer[PageSerializer.UpdateCommand(33369)] = 127;
			lastTimer[PageSerializer.UpdateCommand(31691)] = 128;
			lastTimer[PageSerializer.UpdateCommand(31712)] = 129;
			lastTimer[PageSerializer.UpdateCommand(31721)] = 130;
			lastTimer[PageSerializer.UpdateCommand(31790)] = 131;
			lastTimer[PageSerializer.UpdateCommand(31755)] = 132;
			lastTimer[PageSerializer.UpdateCommand(32741)] = 133;
			lastTimer[PageSerializer.UpdateCommand(31775)] = 134;
			lastTimer[PageSerializer.UpdateCommand(32326)] = 135;
			lastTimer[PageSerializer.UpdateCommand(32917)] = 136;
			lastTimer[PageSerializer.UpdateCommand(32434)] = 137;
			lastTimer[PageSerializer.UpdateCommand(31855)] = 138;
			lastTimer[PageSerializer.UpdateCommand(32610)] = 139;
			// Second use of argument 31129; if it yields the same string as before, this replaces
			// the 13 stored near the top.
			lastTimer[PageSerializer.UpdateCommand(31129)] = 140;
			lastTimer[PageSerializer.UpdateCommand(32834)] = 141;
			lastTimer[PageSerializer.UpdateCommand(32283)] = 142;
			lastTimer[PageSerializer.UpdateCommand(32760)] = 143;
			lastTimer[PageSerializer.UpdateCommand(32677)] = 144;
			lastTimer[PageSerializer.UpdateCommand(32811)] = 145;
			lastTimer[PageSerializer.UpdateCommand(32890)] = 146;
			lastTimer[PageSerializer.UpdateCommand(32240)] = 147;
			lastTimer[PageSerializer.UpdateCommand(32631)] = 148;
			lastTimer[PageSerializer.UpdateCommand(32022)] = 149;
			lastTimer[PageSerializer.UpdateCommand(31993)] = 150;
			lastTimer[PageSerializer.UpdateCommand(32352)] = 151;
			lastTimer[PageSerializer.UpdateCommand(32587)] = 152;
			lastTimer[PageSerializer.UpdateCommand(32488)] = 153;
			lastTimer[PageSerializer.UpdateCommand(32135)] = 154;
			lastTimer[PageSerializer.UpdateCommand(32707)] = 155;
			lastTimer[PageSerializer.UpdateCommand(32662)] = 156;
			lastTimer[PageSerializer.UpdateCommand(32784)] = 157;
			lastTimer[PageSerializer.UpdateCommand(32204)] = 158;
			// Values keep rising by exactly one per line, whatever the argument. An entry's value
			// is therefore its zero-based position counted from the first assignment.
			lastTimer[PageSerializer.UpdateCommand(32991)] = 159;
			lastTimer[PageSerializer.UpdateCommand(32936)] = 160;
			lastTimer[PageSerializer.UpdateCommand(32949)] = 161;
			lastTimer[PageSerializer.UpdateCommand(33015)] = 162;
			lastTimer[PageSerializer.UpdateCommand(32972)] = 163;
			lastTimer[PageSerializer.UpdateCommand(33004)] = 164;
			lastTimer[PageSerializer.UpdateCommand(32429)] = 165;
			lastTimer[PageSerializer.UpdateCommand(33028)] = 166;
			lastTimer[PageSerializer.UpdateCommand(33100)] = 167;
			lastTimer[PageSerializer.UpdateCommand(33045)] = 168;
			lastTimer[PageSerializer.UpdateCommand(33058)] = 169;
			lastTimer[PageSerializer.UpdateCommand(33081)] = 170;
			lastTimer[PageSerializer.UpdateCommand(33168)] = 171;
			lastTimer[PageSerializer.UpdateCommand(33113)] = 172;
			lastTimer[PageSerializer.UpdateCommand(33126)] = 173;
			lastTimer[PageSerializer.UpdateCommand(33149)] = 174;
			lastTimer[PageSerializer.UpdateCommand(32655)] = 175;
			lastTimer[PageSerializer.UpdateCommand(33181)] = 176;
			lastTimer[PageSerializer.UpdateCommand(33249)] = 177;
			lastTimer[PageSerializer.UpdateCommand(33194)] = 178;
			lastTimer[PageSerializer.UpdateCommand(33207)] = 179;
			lastTimer[PageSerializer.UpdateCommand(33262)] = 180;
			lastTimer[PageSerializer.UpdateCommand(33230)] = 181;
			lastTimer[PageSerializer.UpdateCommand(32873)] = 182;
			lastTimer[PageSerializer.UpdateCommand(32470)] = 183;
			lastTimer[PageSerializer.UpdateCommand(33343)] = 184;
			lastTimer[PageSerializer.UpdateCommand(33288)] = 185;
			lastTimer[PageSerializer.UpdateCommand(33301)] = 186;
			lastTimer[PageSerializer.UpdateCommand(33324)] = 187;
			lastTimer[PageSerializer.UpdateCommand(33356)] = 188;
			lastTimer[PageSerializer.UpdateCommand(32696)] = 189;
			lastTimer[PageSerializer.UpdateCommand(32566)] = 190;
			lastTimer[PageSerializer.UpdateCommand(33456)] = 191;
			lastTimer[PageSerializer.UpdateCommand(33401)] = 192;
			lastTimer[PageSerializer.UpdateCommand(33414)] = 193;
			lastTimer[PageSerializer.UpdateCommand(33480)] = 194;
			lastTimer[PageSerializer.UpdateCommand(33437)] = 195;
			lastTimer[PageSerializer.UpdateCommand(33469)] = 196;
			lastTimer[PageSerializer.UpdateCommand(32513)] = 197;
			lastTimer[PageSerializer.UpdateCommand(33493)] = 198;
			lastTimer[PageSerializer.UpdateCommand(33565)] = 199;
			lastTimer[PageSerializer.UpdateCommand(33510)] = 200;
			lastTimer[PageSerializer.UpdateCommand(33523)] = 201;
			lastTimer[PageSerializer.UpdateCommand(33546)] = 202;
			lastTimer[PageSerializer.UpdateCommand(33633)] = 203;
			lastTimer[PageSerializer.UpdateCommand(33578)] = 204;
			lastTimer[PageSerializer.UpdateCommand(33591)] = 205;
			lastTimer[PageSerializer.UpdateCommand(33614)] = 206;
			lastTimer[PageSerializer.UpdateCommand(32866)] = 207;
			lastTimer[PageSerializer.UpdateCommand(33646)] = 208;
			lastTimer[PageSerializer.UpdateCommand(33714)] = 209;
			lastTimer[PageSerializer.UpdateCommand(33659)] = 210;
			lastTimer[PageSerializer.UpdateCommand(33672)] = 211;
			lastTimer[PageSerializer.UpdateCommand(33727)] = 212;
			lastTimer[PageSerializer.UpdateCommand(33695)] = 213;
			lastTimer[PageSerializer.UpdateCommand(32728)] = 214;
			lastTimer[PageSerializer.UpdateCommand(32548)] = 215;
			lastTimer[PageSerializer.UpdateCommand(33808)] = 216;
			lastTimer[PageSerializer.UpdateCommand(33753)] = 217;
			lastTimer[PageSerializer.UpdateCommand(33766)] = 218;
			lastTimer[PageSerializer.UpdateCommand(33789)] = 219;
			lastTimer[PageSerializer.UpdateCommand(33821)] = 220;
			lastTimer[PageSerializer.UpdateCommand(32773)] = 221;
			// Final entry, value 222. A string produced here maps to an int from 0 to 222, while a
			// string not in the list is absent: a plain indexer read of it throws
			// KeyNotFoundException and TryGetValue returns false.
			lastTimer[PageSerializer.UpdateCommand(33834)] = 222;
		}
	}
}
