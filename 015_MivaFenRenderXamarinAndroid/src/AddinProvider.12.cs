/*
 * Builds a lookup from strings returned by TemplateDesigner.OpenNode to the integers 0 through 222
 * and stores it in the static categoryInitialized field of this partial AddinProvider class.
 * PrintConfig creates a new Dictionary, points the field at it, then writes one entry per
 * statement. Each number is the statement's position in the sequence, not anything computed from
 * the OpenNode argument. Entries are written through the indexer, so a key produced twice keeps
 * only its later number and no error is raised. Calling the method again discards the earlier map
 * and builds a new one.
 */
namespace MivaFen.Render.Xamarin.Android {
	using System.Collections.Generic;
	
	internal partial class AddinProvider : ToolbarSettings {

		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace categoryInitialized.
		/// It makes 223 calls to TemplateDesigner.OpenNode, one per entry. The number of keys left
		/// in the map equals the number of distinct strings those calls return, which is fewer than
		/// 223 whenever two calls return the same string. The indexer gives no signal when a key
		/// already exists.
		/// </summary>
		private static void PrintConfig() {
			// The field is assigned before any entry is written. While the method runs, and after
			// an exception part way through, the field refers to a partly filled dictionary that
			// holds only the entries written so far. The default string comparer is ordinal and
			// case-sensitive, so keys that differ only in letter case stay separate entries.
			categoryInitialized = new Dictionary<string, int>();
			// Values follow statement order, starting at 0 here and rising by one per line to 222
			// at the end. Inserting an entry in the middle keeps the sequence contiguous only if
			// the literal on every later line is edited. If OpenNode returns null, the indexer
			// throws ArgumentNullException and the remaining entries are never written.
			categoryInitialized[TemplateDesigner.OpenNode(30922)] = 0;
			categoryInitialized[TemplateDesigner.OpenNode(30933)] = 1;
			categoryInitialized[TemplateDesigner.OpenNode(30946)] = 2;
			categoryInitialized[TemplateDesigner.OpenNode(30963)] = 3;
			// Argument 31129 appears again further down with value 140. If OpenNode yields the
			// same string for the same argument, that later write replaces the 13 set here, and 13
			// is left with no key.
			categoryInitialized[TemplateDesigner.OpenNode(30984)] = 4;
			categoryInitialized[TemplateDesigner.OpenNode(30997)] = 5;
			categoryInitialized[TemplateDesigner.OpenNode(31012)] = 6;
			// The arguments are not sorted and do not set the value. Here 31807 maps to 7 even
			// though the arguments on nearby lines are smaller, because the value is just the
			// line's position.
			categoryInitialized[TemplateDesigner.OpenNode(31807)] = 7;
			categoryInitialized[TemplateDesigner.OpenNode(31052)] = 8;
			categoryInitialized[TemplateDesigner.OpenNode(31071)] = 9;
			categoryInitialized[TemplateDesigner.OpenNode(31092)] = 10;
			categoryInitialized[TemplateDesigner.OpenNode(31109)] = 11;
			categoryInitialized[TemplateDesigner.OpenNode(31118)] = 12;
			categoryInitialized[TemplateDesigner.OpenNode(31129)] = 13;
			categoryInitialized[TemplateDesigner.OpenNode(31142)] = 14;
			categoryInitialized[TemplateDesigner.OpenNode(31155)] = 15;
			categoryInitialized[TemplateDesigner.OpenNode(31166)] = 16;
			categoryInitialized[TemplateDesigner.OpenNode(31175)] = 17;
			categoryInitialized[TemplateDesigner.OpenNode(31182)] = 18;
			categoryInitialized[TemplateDesigner.OpenNode(31189)] = 19;
			categoryInitialized[TemplateDesigner.OpenNode(31200)] = 20;
			categoryInitialized[TemplateDesigner.OpenNode(31209)] = 21;
			categoryInitialized[TemplateDesigner.OpenNode(31218)] = 22;
			categoryInitialized[TemplateDesigner.OpenNode(31225)] = 23;
			categoryInitialized[TemplateDesigner.OpenNode(31236)] = 24;
			categoryInitialized[TemplateDesigner.OpenNode(31247)] = 25;
			categoryInitialized[TemplateDesigner.OpenNode(31256)] = 26;
			categoryInitialized[TemplateDesigner.OpenNode(31267)] = 27;
			categoryInitialized[TemplateDesigner.OpenNode(31286)] = 28;
			categoryInitialized[TemplateDesigner.OpenNode(31295)] = 29;
			categoryInitialized[TemplateDesigner.OpenNode(31306)] = 30;
			categoryInitialized[TemplateDesigner.OpenNode(31321)] = 31;
			categoryInitialized[TemplateDesigner.OpenNode(31338)] = 32;
			categoryInitialized[TemplateDesigner.OpenNode(31343)] = 33;
			categoryInitialized[TemplateDesigner.OpenNode(31346)] = 34;
			categoryInitialized[TemplateDesigner.OpenNode(31349)] = 35;
			categoryInitialized[TemplateDesigner.OpenNode(31352)] = 36;
			categoryInitialized[TemplateDesigner.OpenNode(31355)] = 37;
			categoryInitialized[TemplateDesigner.OpenNode(31358)] = 38;
			categoryInitialized[TemplateDesigner.OpenNode(31361)] = 39;
			// A small argument such as 166 still gets the next value in sequence, 40, so argument
			// size and value are unrelated.
			categoryInitialized[TemplateDesigner.OpenNode(166)] = 40;
			categoryInitialized[TemplateDesigner.OpenNode(31364)] = 41;
			categoryInitialized[TemplateDesigner.OpenNode(31367)] = 42;
			categoryInitialized[TemplateDesigner.OpenNode(31370)] = 43;
			categoryInitialized[TemplateDesigner.OpenNode(31373)] = 44;
			categoryInitialized[TemplateDesigner.OpenNode(31376)] = 45;
			categoryInitialized[TemplateDesigner.OpenNode(31379)] = 46;
			categoryInitialized[TemplateDesigner.OpenNode(31382)] = 47;
			categoryInitialized[TemplateDesigner.OpenNode(31385)] = 48;
			categoryInitialized[TemplateDesigner.OpenNode(31388)] = 49;
			categoryInitialized[TemplateDesigner.OpenNode(31391)] = 50;
			categoryInitialized[TemplateDesigner.OpenNode(31394)] = 51;
			categoryInitialized[TemplateDesigner.OpenNode(31397)] = 52;
			categoryInitialized[TemplateDesigner.OpenNode(31400)] = 53;
			// Likewise 163 gets 54; nothing in this method ties the value to the argument.
			categoryInitialized[TemplateDesigner.OpenNode(163)] = 54;
			categoryInitialized[TemplateDesigner.OpenNode(31403)] = 55;
			categoryInitialized[TemplateDesigner.OpenNode(31406)] = 56;
			categoryInitialized[TemplateDesigner.OpenNode(31409)] = 57;
			categoryInitialized[TemplateDesigner.OpenNode(31412)] = 58;
			categoryInitialized[TemplateDesigner.OpenNode(31415)] = 59;
			categoryInitialized[TemplateDesigner.OpenNode(31438)] = 60;
			categoryInitialized[TemplateDesigner.OpenNode(31457)] = 61;
			categoryInitialized[TemplateDesigner.OpenNode(31482)] = 62;
			categoryInitialized[TemplateDesigner.OpenNode(31505)] = 63;
			categoryInitialized[TemplateDesigner.OpenNode(32229)] = 64;
			categoryInitialized[TemplateDesigner.OpenNode(31545)] = 65;
			categoryInitialized[TemplateDesigner.OpenNode(31548)] = 66;
			categoryInitialized[TemplateDesigner.OpenNode(31551)] = 67;
			categoryInitialized[TemplateDesigner.OpenNode(31554)] = 68;
			categoryInitialized[TemplateDesigner.OpenNode(31557)] = 69;
			categoryInitialized[TemplateDesigner.OpenNode(31560)] = 70;
			categoryInitialized[TemplateDesigner.OpenNode(31563)] = 71;
			categoryInitialized[TemplateDesigner.OpenNode(31566)] = 72;
			categoryInitialized[TemplateDesigner.OpenNode(31569)] = 73;
			categoryInitialized[TemplateDesigner.OpenNode(31572)] = 74;
			categoryInitialized[TemplateDesigner.OpenNode(31575)] = 75;
			categoryInitialized[TemplateDesigner.OpenNode(31578)] = 76;
			categoryInitialized[TemplateDesigner.OpenNode(31581)] = 77;
			categoryInitialized[TemplateDesigner.OpenNode(31584)] = 78;
			categoryInitialized[TemplateDesigner.OpenNode(31587)] = 79;
			categoryInitialized[TemplateDesigner.OpenNode(31590)] = 80;
			categoryInitialized[TemplateDesigner.OpenNode(31593)] = 81;
			categoryInitialized[TemplateDesigner.OpenNode(31596)] = 82;
			categoryInitialized[TemplateDesigner.OpenNode(31599)] = 83;
			categoryInitialized[TemplateDesigner.OpenNode(31602)] = 84;
			categoryInitialized[TemplateDesigner.OpenNode(31605)] = 85;
			categoryInitialized[TemplateDesigner.OpenNode(31608)] = 86;
			categoryInitialized[TemplateDesigner.OpenNode(31611)] = 87;
			categoryInitialized[TemplateDesigner.OpenNode(31614)] = 88;
			categoryInitialized[TemplateDesigner.OpenNode(31617)] = 89;
			categoryInitialized[TemplateDesigner.OpenNode(31620)] = 90;
			categoryInitialized[TemplateDesigner.OpenNode(31623)] = 91;
			categoryInitialized[TemplateDesigner.OpenNode(31642)] = 92;
			categoryInitialized[TemplateDesigner.OpenNode(31649)] = 93;
			categoryInitialized[TemplateDesigner.OpenNode(31670)] = 94;
			// Argument 32041 is passed here and again for 97, 109, 111, 112, 117 and 125. When
			// equal arguments give equal strings, each later indexer write overwrites the previous
			// one. After the method finishes this key maps to 125, and the values 95, 97, 109,
			// 111, 112 and 117 belong to no key.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 95;
			categoryInitialized[TemplateDesigner.OpenNode(38015)] = 96;
			// Second use of 32041. Under the same condition this overwrites 95 with 97 instead of
			// adding an entry, so the dictionary's count does not grow.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 97;
			categoryInitialized[TemplateDesigner.OpenNode(32054)] = 98;
			categoryInitialized[TemplateDesigner.OpenNode(31762)] = 99;
			categoryInitialized[TemplateDesigner.OpenNode(32083)] = 100;
			categoryInitialized[TemplateDesigner.OpenNode(32164)] = 101;
			categoryInitialized[TemplateDesigner.OpenNode(31961)] = 102;
			categoryInitialized[TemplateDesigner.OpenNode(31974)] = 103;
			categoryInitialized[TemplateDesigner.OpenNode(32251)] = 104;
			categoryInitialized[TemplateDesigner.OpenNode(32181)] = 105;
			categoryInitialized[TemplateDesigner.OpenNode(33275)] = 106;
			categoryInitialized[TemplateDesigner.OpenNode(31882)] = 107;
			categoryInitialized[TemplateDesigner.OpenNode(32483)] = 108;
			// Third use of 32041; it sets 109 over 97 in the same way.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 109;
			categoryInitialized[TemplateDesigner.OpenNode(33388)] = 110;
			// Fourth use of 32041, setting 111. The next line is the fifth use and sets 112 in
			// turn.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 111;
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 112;
			categoryInitialized[TemplateDesigner.OpenNode(31526)] = 113;
			categoryInitialized[TemplateDesigner.OpenNode(31031)] = 114;
			categoryInitialized[TemplateDesigner.OpenNode(31830)] = 115;
			categoryInitialized[TemplateDesigner.OpenNode(32108)] = 116;
			// Sixth use of 32041, setting 117 over 112.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 117;
			categoryInitialized[TemplateDesigner.OpenNode(31948)] = 118;
			categoryInitialized[TemplateDesigner.OpenNode(32416)] = 119;
			categoryInitialized[TemplateDesigner.OpenNode(32272)] = 120;
			categoryInitialized[TemplateDesigner.OpenNode(32636)] = 121;
			categoryInitialized[TemplateDesigner.OpenNode(33740)] = 122;
			categoryInitialized[TemplateDesigner.OpenNode(31909)] = 123;
			categoryInitialized[TemplateDesigner.OpenNode(32561)] = 124;
			// Last use of 32041. Its value 125 is what a lookup of that key returns once the
			// method completes.
			categoryInitialized[TemplateDesigner.OpenNode(32041)] = 125;
			categoryInitialized[TemplateDesigner.OpenNode(33853)] = 126;
			categoryInitialized[TemplateDesigner.OpenNode(33369)] = 127;
			categoryInitialized[TemplateDesigner.OpenNode(31691)] = 128;
			categoryInitialized[TemplateDesigner.OpenNode(31712)] = 129;
			categoryInitialized[TemplateDesigner.OpenNode(31721)] = 130;
			categoryInitialized[TemplateDesigner.OpenNode(31790)] = 131;
			categoryInitialized[TemplateDesigner.OpenNode(31755)] = 132;
			categoryInitialized[TemplateDesigner.OpenNode(32741)] = 133;
			categoryInitialized[TemplateDesigner.OpenNode(31775)] = 134;
			categoryInitialized[TemplateDesigner.OpenNode(32326)] = 135;
			categoryInitialized[TemplateDesigner.OpenNode(32917)] = 136;
			categoryInitialized[TemplateDesigner.OpenNode(32434)] = 137;
			categoryInitialized[TemplateDesigner.OpenNode(31855)] = 138;
			categoryInitialized[TemplateDesigner.OpenNode(32610)] = 139;
			// Repeats argument 31129 from near the start of the list. Under the same condition
			// this write sets 140 over the earlier 13, so a lookup of that key returns 140.
			categoryInitialized[TemplateDesigner.OpenNode(31129)] = 140;
			categoryInitialized[TemplateDesigner.OpenNode(32834)] = 141;
			categoryInitialized[TemplateDesigner.OpenNode(32283)] = 142;
			categoryInitialized[TemplateDesigner.OpenNode(32760)] = 143;
			categoryInitialized[TemplateDesigner.OpenNode(32677)] = 144;
			categoryInitialized[TemplateDesigner.OpenNode(32811)] = 145;
			categoryInitialized[TemplateDesigner.OpenNode(32890)] = 146;
			categoryInitialized[TemplateDesigner.OpenNode(32240)] = 147;
			categoryInitialized[TemplateDesigner.OpenNode(32631)] = 148;
			categoryInitialized[TemplateDesigner.OpenNode(32022)] = 149;
			categoryInitialized[TemplateDesigner.OpenNode(31993)] = 150;
			categoryInitialized[TemplateDesigner.OpenNode(32352)] = 151;
			categoryInitialized[TemplateDesigner.OpenNode(32587)] = 152;
			categoryInitialized[TemplateDesigner.OpenNode(32488)] = 153;
			categoryInitialized[TemplateDesigner.OpenNode(32135)] = 154;
			categoryInitialized[TemplateDesigner.OpenNode(32707)] = 155;
			categoryInitialized[TemplateDesigner.OpenNode(32662)] = 156;
			categoryInitialized[TemplateDesigner.OpenNode(32784)] = 157;
			categoryInitialized[TemplateDesigner.OpenNode(32204)] = 158;
			categoryInitialized[TemplateDesigner.OpenNode(32991)] = 159;
			categoryInitialized[TemplateDesigner.OpenNode(32936)] = 160;
			categoryInitialized[TemplateDesigner.OpenNode(32949)] = 161;
			categoryInitialized[TemplateDesigner.OpenNode(33015)] = 162;
			categoryInitialized[TemplateDesigner.OpenNode(32972)] = 163;
			categoryInitialized[TemplateDesigner.OpenNode(33004)] = 164;
			categoryInitialized[TemplateDesigner.OpenNode(32429)] = 165;
			categoryInitialized[TemplateDesigner.OpenNode(33028)] = 166;
			categoryInitialized[TemplateDesigner.OpenNode(33100)] = 167;
			categoryInitialized[TemplateDesigner.OpenNode(33045)] = 168;
			categoryInitialized[TemplateDesigner.OpenNode(33058)] = 169;
			categoryInitialized[TemplateDesigner.OpenNode(33081)] = 170;
			categoryInitialized[TemplateDesigner.OpenNode(33168)] = 171;
			categoryInitialized[TemplateDesigner.OpenNode(33113)] = 172;
			categoryInitialized[TemplateDesigner.OpenNode(33126)] = 173;
			categoryInitialized[TemplateDesigner.OpenNode(33149)] = 174;
			categoryInitialized[TemplateDesigner.OpenNode(32655)] = 175;
			categoryInitialized[TemplateDesigner.OpenNode(33181)] = 176;
			categoryInitialized[TemplateDesigner.OpenNode(33249)] = 177;
			categoryInitialized[TemplateDesigner.OpenNode(33194)] = 178;
			categoryInitialized[TemplateDesigner.OpenNode(33207)] = 179;
			categoryInitialized[TemplateDesigner.OpenNode(33262)] = 180;
			categoryInitialized[TemplateDesigner.OpenNode(33230)] = 181;
			categoryInitialized[TemplateDesigner.OpenNode(32873)] = 182;
			categoryInitialized[TemplateDesigner.OpenNode(32470)] = 183;
			categoryInitialized[TemplateDesigner.OpenNode(33343)] = 184;
			categoryInitialized[TemplateDesigner.OpenNode(33288)] = 185;
			categoryInitialized[TemplateDesigner.OpenNode(33301)] = 186;
			categoryInitialized[TemplateDesigner.OpenNode(33324)] = 187;
			categoryInitialized[TemplateDesigner.OpenNode(33356)] = 188;
			categoryInitialized[TemplateDesigner.OpenNode(32696)] = 189;
			categoryInitialized[TemplateDesigner.OpenNode(32566)] = 190;
			// Lookups must match the whole string exactly under the ordinal comparer. A string
			// that differs from an OpenNode result in case or in added spaces finds none of these
			// values.
			categoryInitialized[TemplateDesigner.OpenNode(33456)] = 191;
			categoryInitialized[TemplateDesigner.OpenNode(33401)] = 192;
			categoryInitialized[TemplateDesigner.OpenNode(33414)] = 193;
			categoryInitialized[TemplateDesigner.OpenNode(33480)] = 194;
			categoryInitialized[TemplateDesigner.OpenNode(33437)] = 195;
			categoryInitialized[TemplateDesigner.OpenNode(33469)] = 196;
			categoryInitialized[TemplateDesigner.OpenNode(32513)] = 197;
			categoryInitialized[TemplateDesigner.OpenNode(33493)] = 198;
			categoryInitialized[TemplateDesigner.OpenNode(33565)] = 199;
			categoryInitialized[TemplateDesigner.OpenNode(33510)] = 200;
			categoryInitialized[TemplateDesigner.OpenNode(33523)] = 201;
			categoryInitialized[TemplateDesigner.OpenNode(33546)] = 202;
			categoryInitialized[TemplateDesigner.OpenNode(33633)] = 203;
			categoryInitialized[TemplateDesigner.OpenNode(33578)] = 204;
			categoryInitialized[TemplateDesigner.OpenNode(33591)] = 205;
			categoryInitialized[TemplateDesigner.OpenNode(33614)] = 206;
			categoryInitialized[TemplateDesigner.OpenNode(32866)] = 207;
			categoryInitialized[TemplateDesigner.OpenNode(33646)] = 208;
			categoryInitialized[TemplateDesigner.OpenNode(33714)] = 209;
			categoryInitialized[TemplateDesigner.OpenNode(33659)] = 210;
			categoryInitialized[TemplateDesigner.OpenNode(33672)] = 211;
			categoryInitialized[TemplateDesigner.OpenNode(33727)] = 212;
			categoryInitialized[TemplateDesigner.OpenNode(33695)] = 213;
			categoryInitialized[TemplateDesigner.OpenNode(32728)] = 214;
			categoryInitialized[TemplateDesigner.OpenNode(32548)] = 215;
			categoryInitialized[TemplateDesigner.OpenNode(33808)] = 216;
			categoryInitialized[TemplateDesigner.OpenNode(33753)] = 217;
			categoryInitialized[TemplateDesigner.OpenNode(33766)] = 218;
			categoryInitialized[TemplateDesigner.OpenNode(33789)] = 219;
			categoryInitialized[TemplateDesigner.OpenNode(33821)] = 220;
			categoryInitialized[TemplateDesigner.OpenNode(32773)] = 221;
			// Last entry, with 222, the highest value the map can hold. If equal arguments give
			// equal strings, the two repeated arguments collapse to single keys. The map then
			// holds at most 216 entries, 223 writes minus the seven overwritten ones, and its
			// largest value is still 222.
			categoryInitialized[TemplateDesigner.OpenNode(33834)] = 222;
		}
	}
}
