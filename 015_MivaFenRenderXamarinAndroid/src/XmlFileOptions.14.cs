/*
 * Builds a static lookup from strings, each returned by MenuItemOptions.ShowDomain for an integer
 * argument, to the consecutive integer positions 0 through 222. ListMethod fills it, replacing
 * outputPosition with a fresh dictionary and adding one entry per position in ascending value
 * order. It uses the indexer rather than Add, so a key that ShowDomain returns more than once
 * keeps the position of its last assignment instead of throwing. Any code that reads
 * outputPosition must run after ListMethod, because the field starts as null.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal partial class XmlFileOptions : PathSite
	{
		/// <summary>
		/// Because this field is static, every instance shares it. It stays null until ListMethod
		/// assigns it, and each ListMethod call swaps in a new dictionary rather than clearing the
		/// old one, so a reference taken earlier keeps the earlier contents. The default string
		/// comparer is ordinal and case-sensitive, so a lookup key must match ShowDomain's output
		/// exactly.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, int> outputPosition;

		/// <summary>
		/// Takes no input and returns nothing; its whole effect is the new contents of
		/// outputPosition. Each call rebuilds the table from scratch and runs ShowDomain 223 times,
		/// so a repeated call costs as much as the first.
		/// </summary>
		private static void ListMethod()
		{
			// The dictionary is created without a capacity, so it grows and rehashes as entries
			// arrive. If any ShowDomain call throws, or returns null (which the indexer rejects
			// with ArgumentNullException), the field is left holding a partly filled table.
			outputPosition = new System.Collections.Generic.Dictionary<string, int>();

			// Each line pairs a ShowDomain argument with the next position, and lookups return the
			// position, not the argument. For example, whatever string ShowDomain(30922) yields
			// maps to 0.
			outputPosition[MenuItemOptions.ShowDomain(30922)] = 0;
			outputPosition[MenuItemOptions.ShowDomain(30933)] = 1;
			outputPosition[MenuItemOptions.ShowDomain(30946)] = 2;
			outputPosition[MenuItemOptions.ShowDomain(30963)] = 3;
			outputPosition[MenuItemOptions.ShowDomain(30984)] = 4;
			outputPosition[MenuItemOptions.ShowDomain(30997)] = 5;
			outputPosition[MenuItemOptions.ShowDomain(31012)] = 6;
			// From here on the arguments are not in ascending order (31807 sits between 31012 and
			// 31052). Each value comes from the line's place in this sequence, so reordering lines
			// changes the positions that lookups return.
			outputPosition[MenuItemOptions.ShowDomain(31807)] = 7;
			outputPosition[MenuItemOptions.ShowDomain(31052)] = 8;
			outputPosition[MenuItemOptions.ShowDomain(31071)] = 9;
			outputPosition[MenuItemOptions.ShowDomain(31092)] = 10;
			outputPosition[MenuItemOptions.ShowDomain(31109)] = 11;
			outputPosition[MenuItemOptions.ShowDomain(31118)] = 12;
			outputPosition[MenuItemOptions.ShowDomain(31129)] = 13;
			outputPosition[MenuItemOptions.ShowDomain(31142)] = 14;
			outputPosition[MenuItemOptions.ShowDomain(31155)] = 15;
			outputPosition[MenuItemOptions.ShowDomain(31166)] = 16;
			outputPosition[MenuItemOptions.ShowDomain(31175)] = 17;
			outputPosition[MenuItemOptions.ShowDomain(31182)] = 18;
			outputPosition[MenuItemOptions.ShowDomain(31189)] = 19;
			outputPosition[MenuItemOptions.ShowDomain(31200)] = 20;
			outputPosition[MenuItemOptions.ShowDomain(31209)] = 21;
			outputPosition[MenuItemOptions.ShowDomain(31218)] = 22;
			outputPosition[MenuItemOptions.ShowDomain(31225)] = 23;
			outputPosition[MenuItemOptions.ShowDomain(31236)] = 24;
			outputPosition[MenuItemOptions.ShowDomain(31247)] = 25;
			outputPosition[MenuItemOptions.ShowDomain(31256)] = 26;
			outputPosition[MenuItemOptions.ShowDomain(31267)] = 27;
			outputPosition[MenuItemOptions.ShowDomain(31286)] = 28;
			outputPosition[MenuItemOptions.ShowDomain(31295)] = 29;
			outputPosition[MenuItemOptions.ShowDomain(31306)] = 30;
			outputPosition[MenuItemOptions.ShowDomain(31321)] = 31;
			outputPosition[MenuItemOptions.ShowDomain(31338)] = 32;
			outputPosition[MenuItemOptions.ShowDomain(31343)] = 33;
			outputPosition[MenuItemOptions.ShowDomain(31346)] = 34;
			outputPosition[MenuItemOptions.ShowDomain(31349)] = 35;
			outputPosition[MenuItemOptions.ShowDomain(31352)] = 36;
			outputPosition[MenuItemOptions.ShowDomain(31355)] = 37;
			outputPosition[MenuItemOptions.ShowDomain(31358)] = 38;
			outputPosition[MenuItemOptions.ShowDomain(31361)] = 39;
			// Small arguments such as 166 here, and 163 at position 54, go through the same call
			// and get their positions the same way as every other entry.
			outputPosition[MenuItemOptions.ShowDomain(166)] = 40;
			outputPosition[MenuItemOptions.ShowDomain(31364)] = 41;
			outputPosition[MenuItemOptions.ShowDomain(31367)] = 42;
			outputPosition[MenuItemOptions.ShowDomain(31370)] = 43;
			outputPosition[MenuItemOptions.ShowDomain(31373)] = 44;
			outputPosition[MenuItemOptions.ShowDomain(31376)] = 45;
			outputPosition[MenuItemOptions.ShowDomain(31379)] = 46;
			outputPosition[MenuItemOptions.ShowDomain(31382)] = 47;
			outputPosition[MenuItemOptions.ShowDomain(31385)] = 48;
			outputPosition[MenuItemOptions.ShowDomain(31388)] = 49;
			outputPosition[MenuItemOptions.ShowDomain(31391)] = 50;
			outputPosition[MenuItemOptions.ShowDomain(31394)] = 51;
			outputPosition[MenuItemOptions.ShowDomain(31397)] = 52;
			outputPosition[MenuItemOptions.ShowDomain(31400)] = 53;
			outputPosition[MenuItemOptions.ShowDomain(163)] = 54;
			outputPosition[MenuItemOptions.ShowDomain(31403)] = 55;
			outputPosition[MenuItemOptions.ShowDomain(31406)] = 56;
			outputPosition[MenuItemOptions.ShowDomain(31409)] = 57;
			outputPosition[MenuItemOptions.ShowDomain(31412)] = 58;
			outputPosition[MenuItemOptions.ShowDomain(31415)] = 59;
			outputPosition[MenuItemOptions.ShowDomain(31438)] = 60;
			outputPosition[MenuItemOptions.ShowDomain(31457)] = 61;
			outputPosition[MenuItemOptions.ShowDomain(31482)] = 62;
			outputPosition[MenuItemOptions.ShowDomain(31505)] = 63;
			outputPosition[MenuItemOptions.ShowDomain(32229)] = 64;
			outputPosition[MenuItemOptions.ShowDomain(31545)] = 65;
			outputPosition[MenuItemOptions.ShowDomain(31548)] = 66;
			outputPosition[MenuItemOptions.ShowDomain(31551)] = 67;
			outputPosition[MenuItemOptions.ShowDomain(31554)] = 68;
			outputPosition[MenuItemOptions.ShowDomain(31557)] = 69;
			outputPosition[MenuItemOptions.ShowDomain(31560)] = 70;
			outputPosition[MenuItemOptions.ShowDomain(31563)] = 71;
			outputPosition[MenuItemOptions.ShowDomain(31566)] = 72;
			outputPosition[MenuItemOptions.ShowDomain(31569)] = 73;
			outputPosition[MenuItemOptions.ShowDomain(31572)] = 74;
			outputPosition[MenuItemOptions.ShowDomain(31575)] = 75;
			outputPosition[MenuItemOptions.ShowDomain(31578)] = 76;
			outputPosition[MenuItemOptions.ShowDomain(31581)] = 77;
			outputPosition[MenuItemOptions.ShowDomain(31584)] = 78;
			outputPosition[MenuItemOptions.ShowDomain(31587)] = 79;
			outputPosition[MenuItemOptions.ShowDomain(31590)] = 80;
			outputPosition[MenuItemOptions.ShowDomain(31593)] = 81;
			outputPosition[MenuItemOptions.ShowDomain(31596)] = 82;
			outputPosition[MenuItemOptions.ShowDomain(31599)] = 83;
			outputPosition[MenuItemOptions.ShowDomain(31602)] = 84;
			outputPosition[MenuItemOptions.ShowDomain(31605)] = 85;
			outputPosition[MenuItemOptions.ShowDomain(31608)] = 86;
			outputPosition[MenuItemOptions.ShowDomain(31611)] = 87;
			outputPosition[MenuItemOptions.ShowDomain(31614)] = 88;
			outputPosition[MenuItemOptions.ShowDomain(31617)] = 89;
			outputPosition[MenuItemOptions.ShowDomain(31620)] = 90;
			outputPosition[MenuItemOptions.ShowDomain(31623)] = 91;
			outputPosition[MenuItemOptions.ShowDomain(31642)] = 92;
			outputPosition[MenuItemOptions.ShowDomain(31649)] = 93;
			outputPosition[MenuItemOptions.ShowDomain(31670)] = 94;
			// This is the first of seven assignments that use argument 32041, at positions 95, 97,
			// 109, 111, 112, 117 and 125. If ShowDomain returns the same string for the same
			// argument, each later assignment overwrites the one before. That key then ends at
			// 125, and no lookup by it yields 95, 97, 109, 111, 112 or 117.
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 95;
			outputPosition[MenuItemOptions.ShowDomain(38015)] = 96;
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 97;
			outputPosition[MenuItemOptions.ShowDomain(32054)] = 98;
			outputPosition[MenuItemOptions.ShowDomain(31762)] = 99;
			outputPosition[MenuItemOptions.ShowDomain(32083)] = 100;
			outputPosition[MenuItemOptions.ShowDomain(32164)] = 101;
			outputPosition[MenuItemOptions.ShowDomain(31961)] = 102;
			outputPosition[MenuItemOptions.ShowDomain(31974)] = 103;
			outputPosition[MenuItemOptions.ShowDomain(32251)] = 104;
			outputPosition[MenuItemOptions.ShowDomain(32181)] = 105;
			outputPosition[MenuItemOptions.ShowDomain(33275)] = 106;
			outputPosition[MenuItemOptions.ShowDomain(31882)] = 107;
			outputPosition[MenuItemOptions.ShowDomain(32483)] = 108;
			// Argument 32041 again, the third of its seven uses; with an equal string this
			// replaces the 97 set two entries earlier with 109.
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 109;
			outputPosition[MenuItemOptions.ShowDomain(33388)] = 110;
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 111;
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 112;
			outputPosition[MenuItemOptions.ShowDomain(31526)] = 113;
			outputPosition[MenuItemOptions.ShowDomain(31031)] = 114;
			outputPosition[MenuItemOptions.ShowDomain(31830)] = 115;
			outputPosition[MenuItemOptions.ShowDomain(32108)] = 116;
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 117;
			outputPosition[MenuItemOptions.ShowDomain(31948)] = 118;
			outputPosition[MenuItemOptions.ShowDomain(32416)] = 119;
			outputPosition[MenuItemOptions.ShowDomain(32272)] = 120;
			outputPosition[MenuItemOptions.ShowDomain(32636)] = 121;
			outputPosition[MenuItemOptions.ShowDomain(33740)] = 122;
			outputPosition[MenuItemOptions.ShowDomain(31909)] = 123;
			outputPosition[MenuItemOptions.ShowDomain(32561)] = 124;
			// This is the last assignment with argument 32041. Under the same-string case, 125 is
			// the value that remains for that key once the method finishes.
			outputPosition[MenuItemOptions.ShowDomain(32041)] = 125;
			outputPosition[MenuItemOptions.ShowDomain(33853)] = 126;
			outputPosition[MenuItemOptions.ShowDomain(33369)] = 127;
			outputPosition[MenuItemOptions.ShowDomain(31691)] = 128;
			outputPosition[MenuItemOptions.ShowDomain(31712)] = 129;
			outputPosition[MenuItemOptions.ShowDomain(31721)] = 130;
			outputPosition[MenuItemOptions.ShowDomain(31790)] = 131;
			outputPosition[MenuItemOptions.ShowDomain(31755)] = 132;
			outputPosition[MenuItemOptions.ShowDomain(32741)] = 133;
			outputPosition[MenuItemOptions.ShowDomain(31775)] = 134;
			outputPosition[MenuItemOptions.ShowDomain(32326)] = 135;
			outputPosition[MenuItemOptions.ShowDomain(32917)] = 136;
			outputPosition[MenuItemOptions.ShowDomain(32434)] = 137;
			outputPosition[MenuItemOptions.ShowDomain(31855)] = 138;
			outputPosition[MenuItemOptions.ShowDomain(32610)] = 139;
			// Argument 31129 was already used for position 13. If it yields an equal string, this
			// assignment replaces 13 with 140, so the table holds at most 223 entries and fewer
			// whenever strings repeat.
			outputPosition[MenuItemOptions.ShowDomain(31129)] = 140;
			outputPosition[MenuItemOptions.ShowDomain(32834)] = 141;
			outputPosition[MenuItemOptions.ShowDomain(32283)] = 142;
			outputPosition[MenuItemOptions.ShowDomain(32760)] = 143;
			outputPosition[MenuItemOptions.ShowDomain(32677)] = 144;
			outputPosition[MenuItemOptions.ShowDomain(32811)] = 145;
			outputPosition[MenuItemOptions.ShowDomain(32890)] = 146;
			outputPosition[MenuItemOptions.ShowDomain(32240)] = 147;
			outputPosition[MenuItemOptions.ShowDomain(32631)] = 148;
			outputPosition[MenuItemOptions.ShowDomain(32022)] = 149;
			outputPosition[MenuItemOptions.ShowDomain(31993)] = 150;
			outputPosition[MenuItemOptions.ShowDomain(32352)] = 151;
			outputPosition[MenuItemOptions.ShowDomain(32587)] = 152;
			outputPosition[MenuItemOptions.ShowDomain(32488)] = 153;
			outputPosition[MenuItemOptions.ShowDomain(32135)] = 154;
			outputPosition[MenuItemOptions.ShowDomain(32707)] = 155;
			outputPosition[MenuItemOptions.ShowDomain(32662)] = 156;
			outputPosition[MenuItemOptions.ShowDomain(32784)] = 157;
			outputPosition[MenuItemOptions.ShowDomain(32204)] = 158;
			outputPosition[MenuItemOptions.ShowDomain(32991)] = 159;
			outputPosition[MenuItemOptions.ShowDomain(32936)] = 160;
			outputPosition[MenuItemOptions.ShowDomain(32949)] = 161;
			outputPosition[MenuItemOptions.ShowDomain(33015)] = 162;
			outputPosition[MenuItemOptions.ShowDomain(32972)] = 163;
			outputPosition[MenuItemOptions.ShowDomain(33004)] = 164;
			outputPosition[MenuItemOptions.ShowDomain(32429)] = 165;
			outputPosition[MenuItemOptions.ShowDomain(33028)] = 166;
			outputPosition[MenuItemOptions.ShowDomain(33100)] = 167;
			outputPosition[MenuItemOptions.ShowDomain(33045)] = 168;
			outputPosition[MenuItemOptions.ShowDomain(33058)] = 169;
			outputPosition[MenuItemOptions.ShowDomain(33081)] = 170;
			outputPosition[MenuItemOptions.ShowDomain(33168)] = 171;
			outputPosition[MenuItemOptions.ShowDomain(33113)] = 172;
			outputPosition[MenuItemOptions.ShowDomain(33126)] = 173;
			outputPosition[MenuItemOptions.ShowDomain(33149)] = 174;
			outputPosition[MenuItemOptions.ShowDomain(32655)] = 175;
			outputPosition[MenuItemOptions.ShowDomain(33181)] = 176;
			outputPosition[MenuItemOptions.ShowDomain(33249)] = 177;
			outputPosition[MenuItemOptions.ShowDomain(33194)] = 178;
			outputPosition[MenuItemOptions.ShowDomain(33207)] = 179;
			outputPosition[MenuItemOptions.ShowDomain(33262)] = 180;
			outputPosition[MenuItemOptions.ShowDomain(33230)] = 181;
			outputPosition[MenuItemOptions.ShowDomain(32873)] = 182;
			outputPosition[MenuItemOptions.ShowDomain(32470)] = 183;
			outputPosition[MenuItemOptions.ShowDomain(33343)] = 184;
			outputPosition[MenuItemOptions.ShowDomain(33288)] = 185;
			outputPosition[MenuItemOptions.ShowDomain(33301)] = 186;
			outputPosition[MenuItemOptions.ShowDomain(33324)] = 187;
			outputPosition[MenuItemOptions.ShowDomain(33356)] = 188;
			outputPosition[MenuItemOptions.ShowDomain(32696)] = 189;
			outputPosition[MenuItemOptions.ShowDomain(32566)] = 190;
			outputPosition[MenuItemOptions.ShowDomain(33456)] = 191;
			outputPosition[MenuItemOptions.ShowDomain(33401)] = 192;
			outputPosition[MenuItemOptions.ShowDomain(33414)] = 193;
			outputPosition[MenuItemOptions.ShowDomain(33480)] = 194;
			outputPosition[MenuItemOptions.ShowDomain(33437)] = 195;
			outputPosition[MenuItemOptions.ShowDomain(33469)] = 196;
			outputPosition[MenuItemOptions.ShowDomain(32513)] = 197;
			outputPosition[MenuItemOptions.ShowDomain(33493)] = 198;
			outputPosition[MenuItemOptions.ShowDomain(33565)] = 199;
			outputPosition[MenuItemOptions.ShowDomain(33510)] = 200;
			outputPosition[MenuItemOptions.ShowDomain(33523)] = 201;
			outputPosition[MenuItemOptions.ShowDomain(33546)] = 202;
			outputPosition[MenuItemOptions.ShowDomain(33633)] = 203;
			outputPosition[MenuItemOptions.ShowDomain(33578)] = 204;
			outputPosition[MenuItemOptions.ShowDomain(33591)] = 205;
			outputPosition[MenuItemOptions.ShowDomain(33614)] = 206;
			outputPosition[MenuItemOptions.ShowDomain(32866)] = 207;
			outputPosition[MenuItemOptions.ShowDomain(33646)] = 208;
			outputPosition[MenuItemOptions.ShowDomain(33714)] = 209;
			outputPosition[MenuItemOptions.ShowDomain(33659)] = 210;
			outputPosition[MenuItemOptions.ShowDomain(33672)] = 211;
			outputPosition[MenuItemOptions.ShowDomain(33727)] = 212;
			outputPosition[MenuItemOptions.ShowDomain(33695)] = 213;
			outputPosition[MenuItemOptions.ShowDomain(32728)] = 214;
			outputPosition[MenuItemOptions.ShowDomain(32548)] = 215;
			outputPosition[MenuItemOptions.ShowDomain(33808)] = 216;
			outputPosition[MenuItemOptions.ShowDomain(33753)] = 217;
			outputPosition[MenuItemOptions.ShowDomain(33766)] = 218;
			outputPosition[MenuItemOptions.ShowDomain(33789)] = 219;
			outputPosition[MenuItemOptions.ShowDomain(33821)] = 220;
			outputPosition[MenuItemOptions.ShowDomain(32773)] = 221;
			// The final position is 222. Counting from 0 that makes 223 assignments, and the
			// dictionary's Count equals 223 minus the number of assignments whose string was
			// already present.
			outputPosition[MenuItemOptions.ShowDomain(33834)] = 222;
		}
	}
}
