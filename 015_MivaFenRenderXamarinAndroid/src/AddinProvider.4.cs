/*
 * Builds a lookup table that turns strings into small integer indexes. EnableMenuItem creates a
 * new Dictionary<string, int> in the static cancelInstance member. It then calls
 * TemplateDesigner.OpenNode with a fixed integer and stores the returned string as a key whose
 * value is the row's position in the sequence, counting from 0 up to 222. Afterwards a caller
 * turns a string into its index with one dictionary lookup, so this method must run before any
 * such lookup, or the member is still unset or holds an older table. Entries are written through
 * the indexer rather than Add, so a key that comes back more than once keeps the last index
 * written for it and raises no error.
 */
namespace MivaFen.Render.Xamarin.Android
{
	partial class AddinProvider : ToolbarSettings
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to replace cancelInstance.
		/// Each call allocates a fresh table and makes 223 calls to OpenNode, so calling it again
		/// discards the previous table along with anything added to it elsewhere.
		/// </summary>
		static void EnableMenuItem()
		{
			// The default string comparer is used, so keys match by exact, case-sensitive ordinal
			// comparison: a lookup must pass exactly the characters OpenNode produced. The new
			// dictionary is stored before any entry is added, so while the calls below run, the
			// member already refers to a table that is only partly filled.
			cancelInstance = new System.Collections.Generic.Dictionary<string, int>();
			// Each row pairs one OpenNode argument with one index. The index counts up by one per
			// row, 0 here, while the arguments follow no order of their own. The dictionary
			// indexer throws ArgumentNullException on a null key, so if OpenNode returned null for
			// some argument, the method would stop there, leaving the rows before it in the table.
			cancelInstance[TemplateDesigner.OpenNode(30922)] = 0;
			cancelInstance[TemplateDesigner.OpenNode(30933)] = 1;
			cancelInstance[TemplateDesigner.OpenNode(30946)] = 2;
			cancelInstance[TemplateDesigner.OpenNode(30963)] = 3;
			cancelInstance[TemplateDesigner.OpenNode(30984)] = 4;
			cancelInstance[TemplateDesigner.OpenNode(30997)] = 5;
			cancelInstance[TemplateDesigner.OpenNode(31012)] = 6;
			cancelInstance[TemplateDesigner.OpenNode(31807)] = 7;
			cancelInstance[TemplateDesigner.OpenNode(31052)] = 8;
			cancelInstance[TemplateDesigner.OpenNode(31071)] = 9;
			cancelInstance[TemplateDesigner.OpenNode(31092)] = 10;
			cancelInstance[TemplateDesigner.OpenNode(31109)] = 11;
			cancelInstance[TemplateDesigner.OpenNode(31118)] = 12;
			// The argument 31129 is passed again further down, with index 140. If OpenNode returns
			// the same string for the same argument, that later write replaces this 13, and no key
			// in the finished table maps to 13.
			cancelInstance[TemplateDesigner.OpenNode(31129)] = 13;
			cancelInstance[TemplateDesigner.OpenNode(31142)] = 14;
			cancelInstance[TemplateDesigner.OpenNode(31155)] = 15;
			cancelInstance[TemplateDesigner.OpenNode(31166)] = 16;
			cancelInstance[TemplateDesigner.OpenNode(31175)] = 17;
			cancelInstance[TemplateDesigner.OpenNode(31182)] = 18;
			cancelInstance[TemplateDesigner.OpenNode(31189)] = 19;
			cancelInstance[TemplateDesigner.OpenNode(31200)] = 20;
			cancelInstance[TemplateDesigner.OpenNode(31209)] = 21;
			cancelInstance[TemplateDesigner.OpenNode(31218)] = 22;
			cancelInstance[TemplateDesigner.OpenNode(31225)] = 23;
			cancelInstance[TemplateDesigner.OpenNode(31236)] = 24;
			cancelInstance[TemplateDesigner.OpenNode(31247)] = 25;
			cancelInstance[TemplateDesigner.OpenNode(31256)] = 26;
			cancelInstance[TemplateDesigner.OpenNode(31267)] = 27;
			cancelInstance[TemplateDesigner.OpenNode(31286)] = 28;
			cancelInstance[TemplateDesigner.OpenNode(31295)] = 29;
			cancelInstance[TemplateDesigner.OpenNode(31306)] = 30;
			cancelInstance[TemplateDesigner.OpenNode(31321)] = 31;
			cancelInstance[TemplateDesigner.OpenNode(31338)] = 32;
			cancelInstance[TemplateDesigner.OpenNode(31343)] = 33;
			cancelInstance[TemplateDesigner.OpenNode(31346)] = 34;
			cancelInstance[TemplateDesigner.OpenNode(31349)] = 35;
			cancelInstance[TemplateDesigner.OpenNode(31352)] = 36;
			cancelInstance[TemplateDesigner.OpenNode(31355)] = 37;
			cancelInstance[TemplateDesigner.OpenNode(31358)] = 38;
			cancelInstance[TemplateDesigner.OpenNode(31361)] = 39;
			// The argument here is much smaller than its neighbours, but the value stored is still
			// set by position alone, 40. The size of the argument plays no part in which index a
			// key receives.
			cancelInstance[TemplateDesigner.OpenNode(166)] = 40;
			cancelInstance[TemplateDesigner.OpenNode(31364)] = 41;
			cancelInstance[TemplateDesigner.OpenNode(31367)] = 42;
			cancelInstance[TemplateDesigner.OpenNode(31370)] = 43;
			cancelInstance[TemplateDesigner.OpenNode(31373)] = 44;
			cancelInstance[TemplateDesigner.OpenNode(31376)] = 45;
			cancelInstance[TemplateDesigner.OpenNode(31379)] = 46;
			cancelInstance[TemplateDesigner.OpenNode(31382)] = 47;
			cancelInstance[TemplateDesigner.OpenNode(31385)] = 48;
			cancelInstance[TemplateDesigner.OpenNode(31388)] = 49;
			cancelInstance[TemplateDesigner.OpenNode(31391)] = 50;
			cancelInstance[TemplateDesigner.OpenNode(31394)] = 51;
			cancelInstance[TemplateDesigner.OpenNode(31397)] = 52;
			cancelInstance[TemplateDesigner.OpenNode(31400)] = 53;
			// Same pattern as above: a small argument, with the index taken from the row order,
			// 54.
			cancelInstance[TemplateDesigner.OpenNode(163)] = 54;
			cancelInstance[TemplateDesigner.OpenNode(31403)] = 55;
			cancelInstance[TemplateDesigner.OpenNode(31406)] = 56;
			cancelInstance[TemplateDesigner.OpenNode(31409)] = 57;
			cancelInstance[TemplateDesigner.OpenNode(31412)] = 58;
			cancelInstance[TemplateDesigner.OpenNode(31415)] = 59;
			cancelInstance[TemplateDesigner.OpenNode(31438)] = 60;
			cancelInstance[TemplateDesigner.OpenNode(31457)] = 61;
			cancelInstance[TemplateDesigner.OpenNode(31482)] = 62;
			cancelInstance[TemplateDesigner.OpenNode(31505)] = 63;
			cancelInstance[TemplateDesigner.OpenNode(32229)] = 64;
			cancelInstance[TemplateDesigner.OpenNode(31545)] = 65;
			cancelInstance[TemplateDesigner.OpenNode(31548)] = 66;
			cancelInstance[TemplateDesigner.OpenNode(31551)] = 67;
			cancelInstance[TemplateDesigner.OpenNode(31554)] = 68;
			cancelInstance[TemplateDesigner.OpenNode(31557)] = 69;
			cancelInstance[TemplateDesigner.OpenNode(31560)] = 70;
			cancelInstance[TemplateDesigner.OpenNode(31563)] = 71;
			cancelInstance[TemplateDesigner.OpenNode(31566)] = 72;
			cancelInstance[TemplateDesigner.OpenNode(31569)] = 73;
			cancelInstance[TemplateDesigner.OpenNode(31572)] = 74;
			cancelInstance[TemplateDesigner.OpenNode(31575)] = 75;
			cancelInstance[TemplateDesigner.OpenNode(31578)] = 76;
			cancelInstance[TemplateDesigner.OpenNode(31581)] = 77;
			cancelInstance[TemplateDesigner.OpenNode(31584)] = 78;
			cancelInstance[TemplateDesigner.OpenNode(31587)] = 79;
			cancelInstance[TemplateDesigner.OpenNode(31590)] = 80;
			cancelInstance[TemplateDesigner.OpenNode(31593)] = 81;
			cancelInstance[TemplateDesigner.OpenNode(31596)] = 82;
			cancelInstance[TemplateDesigner.OpenNode(31599)] = 83;
			cancelInstance[TemplateDesigner.OpenNode(31602)] = 84;
			cancelInstance[TemplateDesigner.OpenNode(31605)] = 85;
			cancelInstance[TemplateDesigner.OpenNode(31608)] = 86;
			cancelInstance[TemplateDesigner.OpenNode(31611)] = 87;
			cancelInstance[TemplateDesigner.OpenNode(31614)] = 88;
			cancelInstance[TemplateDesigner.OpenNode(31617)] = 89;
			cancelInstance[TemplateDesigner.OpenNode(31620)] = 90;
			cancelInstance[TemplateDesigner.OpenNode(31623)] = 91;
			cancelInstance[TemplateDesigner.OpenNode(31642)] = 92;
			cancelInstance[TemplateDesigner.OpenNode(31649)] = 93;
			cancelInstance[TemplateDesigner.OpenNode(31670)] = 94;
			// Argument 32041 first appears here with index 95, and is passed again for 97, 109,
			// 111, 112, 117 and 125. If each call yields the same string, every repeat overwrites
			// the value, and the key ends at 125. Indexes 95, 97, 109, 111, 112 and 117 are then
			// never returned by a lookup.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 95;
			cancelInstance[TemplateDesigner.OpenNode(38015)] = 96;
			// Trace: after this row, the key from 32041 holds 97, replacing the 95 written two
			// rows up. Writing an existing key through the indexer changes its value without
			// adding an entry, so Count does not grow here.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 97;
			cancelInstance[TemplateDesigner.OpenNode(32054)] = 98;
			cancelInstance[TemplateDesigner.OpenNode(31762)] = 99;
			cancelInstance[TemplateDesigner.OpenNode(32083)] = 100;
			cancelInstance[TemplateDesigner.OpenNode(32164)] = 101;
			cancelInstance[TemplateDesigner.OpenNode(31961)] = 102;
			cancelInstance[TemplateDesigner.OpenNode(31974)] = 103;
			cancelInstance[TemplateDesigner.OpenNode(32251)] = 104;
			cancelInstance[TemplateDesigner.OpenNode(32181)] = 105;
			cancelInstance[TemplateDesigner.OpenNode(33275)] = 106;
			cancelInstance[TemplateDesigner.OpenNode(31882)] = 107;
			cancelInstance[TemplateDesigner.OpenNode(32483)] = 108;
			// Repeat of 32041: the same key now holds 109.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 109;
			cancelInstance[TemplateDesigner.OpenNode(33388)] = 110;
			// Two repeats of 32041 in a row: after them the key holds 112, and 111 is overwritten
			// at once.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 111;
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 112;
			cancelInstance[TemplateDesigner.OpenNode(31526)] = 113;
			cancelInstance[TemplateDesigner.OpenNode(31031)] = 114;
			cancelInstance[TemplateDesigner.OpenNode(31830)] = 115;
			cancelInstance[TemplateDesigner.OpenNode(32108)] = 116;
			// Repeat of 32041, moving its key to 117.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 117;
			cancelInstance[TemplateDesigner.OpenNode(31948)] = 118;
			cancelInstance[TemplateDesigner.OpenNode(32416)] = 119;
			cancelInstance[TemplateDesigner.OpenNode(32272)] = 120;
			cancelInstance[TemplateDesigner.OpenNode(32636)] = 121;
			cancelInstance[TemplateDesigner.OpenNode(33740)] = 122;
			cancelInstance[TemplateDesigner.OpenNode(31909)] = 123;
			cancelInstance[TemplateDesigner.OpenNode(32561)] = 124;
			// Last write for argument 32041: from this row on its key keeps 125, the value a
			// lookup of that string returns.
			cancelInstance[TemplateDesigner.OpenNode(32041)] = 125;
			cancelInstance[TemplateDesigner.OpenNode(33853)] = 126;
			cancelInstance[TemplateDesigner.OpenNode(33369)] = 127;
			cancelInstance[TemplateDesigner.OpenNode(31691)] = 128;
			cancelInstance[TemplateDesigner.OpenNode(31712)] = 129;
			cancelInstance[TemplateDesigner.OpenNode(31721)] = 130;
			cancelInstance[TemplateDesigner.OpenNode(31790)] = 131;
			cancelInstance[TemplateDesigner.OpenNode(31755)] = 132;
			cancelInstance[TemplateDesigner.OpenNode(32741)] = 133;
			cancelInstance[TemplateDesigner.OpenNode(31775)] = 134;
			cancelInstance[TemplateDesigner.OpenNode(32326)] = 135;
			cancelInstance[TemplateDesigner.OpenNode(32917)] = 136;
			cancelInstance[TemplateDesigner.OpenNode(32434)] = 137;
			cancelInstance[TemplateDesigner.OpenNode(31855)] = 138;
			cancelInstance[TemplateDesigner.OpenNode(32610)] = 139;
			// Second use of 31129: with a matching string, this overwrites the 13 set near the
			// top, and the key ends at 140.
			cancelInstance[TemplateDesigner.OpenNode(31129)] = 140;
			cancelInstance[TemplateDesigner.OpenNode(32834)] = 141;
			cancelInstance[TemplateDesigner.OpenNode(32283)] = 142;
			cancelInstance[TemplateDesigner.OpenNode(32760)] = 143;
			cancelInstance[TemplateDesigner.OpenNode(32677)] = 144;
			cancelInstance[TemplateDesigner.OpenNode(32811)] = 145;
			cancelInstance[TemplateDesigner.OpenNode(32890)] = 146;
			cancelInstance[TemplateDesigner.OpenNode(32240)] = 147;
			cancelInstance[TemplateDesigner.OpenNode(32631)] = 148;
			cancelInstance[TemplateDesigner.OpenNode(32022)] = 149;
			cancelInstance[TemplateDesigner.OpenNode(31993)] = 150;
			cancelInstance[TemplateDesigner.OpenNode(32352)] = 151;
			cancelInstance[TemplateDesigner.OpenNode(32587)] = 152;
			cancelInstance[TemplateDesigner.OpenNode(32488)] = 153;
			cancelInstance[TemplateDesigner.OpenNode(32135)] = 154;
			cancelInstance[TemplateDesigner.OpenNode(32707)] = 155;
			cancelInstance[TemplateDesigner.OpenNode(32662)] = 156;
			cancelInstance[TemplateDesigner.OpenNode(32784)] = 157;
			cancelInstance[TemplateDesigner.OpenNode(32204)] = 158;
			cancelInstance[TemplateDesigner.OpenNode(32991)] = 159;
			cancelInstance[TemplateDesigner.OpenNode(32936)] = 160;
			cancelInstance[TemplateDesigner.OpenNode(32949)] = 161;
			cancelInstance[TemplateDesigner.OpenNode(33015)] = 162;
			cancelInstance[TemplateDesigner.OpenNode(32972)] = 163;
			cancelInstance[TemplateDesigner.OpenNode(33004)] = 164;
			cancelInstance[TemplateDesigner.OpenNode(32429)] = 165;
			cancelInstance[TemplateDesigner.OpenNode(33028)] = 166;
			cancelInstance[TemplateDesigner.OpenNode(33100)] = 167;
			cancelInstance[TemplateDesigner.OpenNode(33045)] = 168;
			cancelInstance[TemplateDesigner.OpenNode(33058)] = 169;
			cancelInstance[TemplateDesigner.OpenNode(33081)] = 170;
			cancelInstance[TemplateDesigner.OpenNode(33168)] = 171;
			cancelInstance[TemplateDesigner.OpenNode(33113)] = 172;
			cancelInstance[TemplateDesigner.OpenNode(33126)] = 173;
			cancelInstance[TemplateDesigner.OpenNode(33149)] = 174;
			cancelInstance[TemplateDesigner.OpenNode(32655)] = 175;
			cancelInstance[TemplateDesigner.OpenNode(33181)] = 176;
			cancelInstance[TemplateDesigner.OpenNode(33249)] = 177;
			cancelInstance[TemplateDesigner.OpenNode(33194)] = 178;
			cancelInstance[TemplateDesigner.OpenNode(33207)] = 179;
			cancelInstance[TemplateDesigner.OpenNode(33262)] = 180;
			cancelInstance[TemplateDesigner.OpenNode(33230)] = 181;
			cancelInstance[TemplateDesigner.OpenNode(32873)] = 182;
			cancelInstance[TemplateDesigner.OpenNode(32470)] = 183;
			cancelInstance[TemplateDesigner.OpenNode(33343)] = 184;
			cancelInstance[TemplateDesigner.OpenNode(33288)] = 185;
			cancelInstance[TemplateDesigner.OpenNode(33301)] = 186;
			cancelInstance[TemplateDesigner.OpenNode(33324)] = 187;
			cancelInstance[TemplateDesigner.OpenNode(33356)] = 188;
			cancelInstance[TemplateDesigner.OpenNode(32696)] = 189;
			cancelInstance[TemplateDesigner.OpenNode(32566)] = 190;
			cancelInstance[TemplateDesigner.OpenNode(33456)] = 191;
			cancelInstance[TemplateDesigner.OpenNode(33401)] = 192;
			cancelInstance[TemplateDesigner.OpenNode(33414)] = 193;
			cancelInstance[TemplateDesigner.OpenNode(33480)] = 194;
			cancelInstance[TemplateDesigner.OpenNode(33437)] = 195;
			cancelInstance[TemplateDesigner.OpenNode(33469)] = 196;
			cancelInstance[TemplateDesigner.OpenNode(32513)] = 197;
			cancelInstance[TemplateDesigner.OpenNode(33493)] = 198;
			cancelInstance[TemplateDesigner.OpenNode(33565)] = 199;
			cancelInstance[TemplateDesigner.OpenNode(33510)] = 200;
			cancelInstance[TemplateDesigner.OpenNode(33523)] = 201;
			cancelInstance[TemplateDesigner.OpenNode(33546)] = 202;
			cancelInstance[TemplateDesigner.OpenNode(33633)] = 203;
			cancelInstance[TemplateDesigner.OpenNode(33578)] = 204;
			cancelInstance[TemplateDesigner.OpenNode(33591)] = 205;
			cancelInstance[TemplateDesigner.OpenNode(33614)] = 206;
			cancelInstance[TemplateDesigner.OpenNode(32866)] = 207;
			cancelInstance[TemplateDesigner.OpenNode(33646)] = 208;
			cancelInstance[TemplateDesigner.OpenNode(33714)] = 209;
			cancelInstance[TemplateDesigner.OpenNode(33659)] = 210;
			cancelInstance[TemplateDesigner.OpenNode(33672)] = 211;
			cancelInstance[TemplateDesigner.OpenNode(33727)] = 212;
			cancelInstance[TemplateDesigner.OpenNode(33695)] = 213;
			cancelInstance[TemplateDesigner.OpenNode(32728)] = 214;
			cancelInstance[TemplateDesigner.OpenNode(32548)] = 215;
			cancelInstance[TemplateDesigner.OpenNode(33808)] = 216;
			cancelInstance[TemplateDesigner.OpenNode(33753)] = 217;
			cancelInstance[TemplateDesigner.OpenNode(33766)] = 218;
			cancelInstance[TemplateDesigner.OpenNode(33789)] = 219;
			cancelInstance[TemplateDesigner.OpenNode(33821)] = 220;
			cancelInstance[TemplateDesigner.OpenNode(32773)] = 221;
			// Final row, index 222. The table has 223 rows. If OpenNode gives equal strings only
			// for equal arguments, the repeats of 32041 and 31129 leave 223 - 7 = 216 entries,
			// because 32041 appears seven times and 31129 twice. The highest value is then 222,
			// and the values in use have gaps at 13, 95, 97, 109, 111, 112 and 117, so code that
			// treats the values as a dense range from 0 would not match this table.
			cancelInstance[TemplateDesigner.OpenNode(33834)] = 222;
		}
	}
}
