/*
 * Builds a string-to-integer lookup table. Each line passes a fixed number to
 * TemplateDesigner.AllocateStore, and the string it returns becomes a key whose value is that
 * line's position in the list, counting from 0 up to 222. The table is created as a new
 * dictionary, assigned to optionsCache, and only then filled, so anything that reads optionsCache
 * during or after ShowSymbol sees this instance. Entries are written through the indexer, so when
 * two calls return equal strings the later line's index replaces the earlier one and the table
 * keeps one entry for that key.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Render;

namespace MivaFen.Render.Xamarin.Mac
{
	partial class ViewConverter : PluginOptions
	{
		/// <summary>
		/// Takes no input and returns nothing, so its only effect is on optionsCache. Because the
		/// method is static, optionsCache is a static field reachable from ViewConverter. Calling
		/// it again builds a fresh table. Code that kept a reference to the previous dictionary
		/// keeps the old contents rather than seeing the rebuild.
		/// </summary>
		static void ShowSymbol ()
		{
			// A new dictionary is made here instead of clearing the old one, so keys from an
			// earlier run cannot survive into this one. The default string comparer is ordinal and
			// case-sensitive, so two keys that differ only in letter case stay separate entries.
			// If AllocateStore ever returned null, this indexer would throw ArgumentNullException.
			// The method would stop there and leave optionsCache pointing at a partly filled
			// table.
			optionsCache = new Dictionary<string, int> ();
			// The indexer is used rather than Add, so a repeated key overwrites silently; Add
			// would throw ArgumentException on the second one. Each value comes from the line's
			// position and not from the argument: 30922 gives 0, and the next line's 30933 gives
			// 1.
			optionsCache [TemplateDesigner.AllocateStore (30922)] = 0;
			optionsCache [TemplateDesigner.AllocateStore (30933)] = 1;
			optionsCache [TemplateDesigner.AllocateStore (30946)] = 2;
			optionsCache [TemplateDesigner.AllocateStore (30963)] = 3;
			optionsCache [TemplateDesigner.AllocateStore (30984)] = 4;
			optionsCache [TemplateDesigner.AllocateStore (30997)] = 5;
			optionsCache [TemplateDesigner.AllocateStore (31012)] = 6;
			// The arguments mostly rise down the list, but the value follows position alone. Here
			// 31807 breaks the rising run and still gets 7. Moving, inserting or deleting a line
			// shifts every later value that readers of optionsCache depend on.
			optionsCache [TemplateDesigner.AllocateStore (31807)] = 7;
			optionsCache [TemplateDesigner.AllocateStore (31052)] = 8;
			optionsCache [TemplateDesigner.AllocateStore (31071)] = 9;
			optionsCache [TemplateDesigner.AllocateStore (31092)] = 10;
			optionsCache [TemplateDesigner.AllocateStore (31109)] = 11;
			optionsCache [TemplateDesigner.AllocateStore (31118)] = 12;
			optionsCache [TemplateDesigner.AllocateStore (31129)] = 13;
			optionsCache [TemplateDesigner.AllocateStore (31142)] = 14;
			optionsCache [TemplateDesigner.AllocateStore (31155)] = 15;
			optionsCache [TemplateDesigner.AllocateStore (31166)] = 16;
			optionsCache [TemplateDesigner.AllocateStore (31175)] = 17;
			optionsCache [TemplateDesigner.AllocateStore (31182)] = 18;
			optionsCache [TemplateDesigner.AllocateStore (31189)] = 19;
			optionsCache [TemplateDesigner.AllocateStore (31200)] = 20;
			optionsCache [TemplateDesigner.AllocateStore (31209)] = 21;
			optionsCache [TemplateDesigner.AllocateStore (31218)] = 22;
			optionsCache [TemplateDesigner.AllocateStore (31225)] = 23;
			optionsCache [TemplateDesigner.AllocateStore (31236)] = 24;
			optionsCache [TemplateDesigner.AllocateStore (31247)] = 25;
			optionsCache [TemplateDesigner.AllocateStore (31256)] = 26;
			optionsCache [TemplateDesigner.AllocateStore (31267)] = 27;
			optionsCache [TemplateDesigner.AllocateStore (31286)] = 28;
			optionsCache [TemplateDesigner.AllocateStore (31295)] = 29;
			optionsCache [TemplateDesigner.AllocateStore (31306)] = 30;
			optionsCache [TemplateDesigner.AllocateStore (31321)] = 31;
			optionsCache [TemplateDesigner.AllocateStore (31338)] = 32;
			optionsCache [TemplateDesigner.AllocateStore (31343)] = 33;
			optionsCache [TemplateDesigner.AllocateStore (31346)] = 34;
			optionsCache [TemplateDesigner.AllocateStore (31349)] = 35;
			optionsCache [TemplateDesigner.AllocateStore (31352)] = 36;
			optionsCache [TemplateDesigner.AllocateStore (31355)] = 37;
			optionsCache [TemplateDesigner.AllocateStore (31358)] = 38;
			optionsCache [TemplateDesigner.AllocateStore (31361)] = 39;
			// The small argument 166 sits among five-digit ones and still takes the next value,
			// 40. Nothing in this method checks or orders the arguments.
			optionsCache [TemplateDesigner.AllocateStore (166)] = 40;
			optionsCache [TemplateDesigner.AllocateStore (31364)] = 41;
			optionsCache [TemplateDesigner.AllocateStore (31367)] = 42;
			optionsCache [TemplateDesigner.AllocateStore (31370)] = 43;
			optionsCache [TemplateDesigner.AllocateStore (31373)] = 44;
			optionsCache [TemplateDesigner.AllocateStore (31376)] = 45;
			optionsCache [TemplateDesigner.AllocateStore (31379)] = 46;
			optionsCache [TemplateDesigner.AllocateStore (31382)] = 47;
			optionsCache [TemplateDesigner.AllocateStore (31385)] = 48;
			optionsCache [TemplateDesigner.AllocateStore (31388)] = 49;
			optionsCache [TemplateDesigner.AllocateStore (31391)] = 50;
			optionsCache [TemplateDesigner.AllocateStore (31394)] = 51;
			optionsCache [TemplateDesigner.AllocateStore (31397)] = 52;
			optionsCache [TemplateDesigner.AllocateStore (31400)] = 53;
			// Like the line at 40, argument 163 receives the running position, 54, with no special
			// handling.
			optionsCache [TemplateDesigner.AllocateStore (163)] = 54;
			optionsCache [TemplateDesigner.AllocateStore (31403)] = 55;
			optionsCache [TemplateDesigner.AllocateStore (31406)] = 56;
			optionsCache [TemplateDesigner.AllocateStore (31409)] = 57;
			optionsCache [TemplateDesigner.AllocateStore (31412)] = 58;
			optionsCache [TemplateDesigner.AllocateStore (31415)] = 59;
			optionsCache [TemplateDesigner.AllocateStore (31438)] = 60;
			optionsCache [TemplateDesigner.AllocateStore (31457)] = 61;
			optionsCache [TemplateDesigner.AllocateStore (31482)] = 62;
			optionsCache [TemplateDesigner.AllocateStore (31505)] = 63;
			// 32229 is out of the rising order of its neighbours; the value 64 still comes purely
			// from where the line sits.
			optionsCache [TemplateDesigner.AllocateStore (32229)] = 64;
			optionsCache [TemplateDesigner.AllocateStore (31545)] = 65;
			optionsCache [TemplateDesigner.AllocateStore (31548)] = 66;
			optionsCache [TemplateDesigner.AllocateStore (31551)] = 67;
			optionsCache [TemplateDesigner.AllocateStore (31554)] = 68;
			optionsCache [TemplateDesigner.AllocateStore (31557)] = 69;
			optionsCache [TemplateDesigner.AllocateStore (31560)] = 70;
			optionsCache [TemplateDesigner.AllocateStore (31563)] = 71;
			optionsCache [TemplateDesigner.AllocateStore (31566)] = 72;
			optionsCache [TemplateDesigner.AllocateStore (31569)] = 73;
			optionsCache [TemplateDesigner.AllocateStore (31572)] = 74;
			optionsCache [TemplateDesigner.AllocateStore (31575)] = 75;
			optionsCache [TemplateDesigner.AllocateStore (31578)] = 76;
			optionsCache [TemplateDesigner.AllocateStore (31581)] = 77;
			optionsCache [TemplateDesigner.AllocateStore (31584)] = 78;
			optionsCache [TemplateDesigner.AllocateStore (31587)] = 79;
			optionsCache [TemplateDesigner.AllocateStore (31590)] = 80;
			optionsCache [TemplateDesigner.AllocateStore (31593)] = 81;
			optionsCache [TemplateDesigner.AllocateStore (31596)] = 82;
			optionsCache [TemplateDesigner.AllocateStore (31599)] = 83;
			optionsCache [TemplateDesigner.AllocateStore (31602)] = 84;
			optionsCache [TemplateDesigner.AllocateStore (31605)] = 85;
			optionsCache [TemplateDesigner.AllocateStore (31608)] = 86;
			optionsCache [TemplateDesigner.AllocateStore (31611)] = 87;
			optionsCache [TemplateDesigner.AllocateStore (31614)] = 88;
			optionsCache [TemplateDesigner.AllocateStore (31617)] = 89;
			optionsCache [TemplateDesigner.AllocateStore (31620)] = 90;
			optionsCache [TemplateDesigner.AllocateStore (31623)] = 91;
			optionsCache [TemplateDesigner.AllocateStore (31642)] = 92;
			optionsCache [TemplateDesigner.AllocateStore (31649)] = 93;
			optionsCache [TemplateDesigner.AllocateStore (31670)] = 94;
			// First of seven lines that pass 32041, at 95, 97, 109, 111, 112, 117 and 125. If
			// AllocateStore returns the same string each time, that key is overwritten in turn 95,
			// 97, 109, 111, 112, 117, 125. It ends at 125, and the other six values are held by no
			// key.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 95;
			// 38015 is the largest argument in the list and maps to 96, between two of the 32041
			// lines.
			optionsCache [TemplateDesigner.AllocateStore (38015)] = 96;
			// Second use of 32041. If it yields the same string as at 95, that entry becomes 97
			// here.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 97;
			optionsCache [TemplateDesigner.AllocateStore (32054)] = 98;
			optionsCache [TemplateDesigner.AllocateStore (31762)] = 99;
			optionsCache [TemplateDesigner.AllocateStore (32083)] = 100;
			optionsCache [TemplateDesigner.AllocateStore (32164)] = 101;
			optionsCache [TemplateDesigner.AllocateStore (31961)] = 102;
			optionsCache [TemplateDesigner.AllocateStore (31974)] = 103;
			optionsCache [TemplateDesigner.AllocateStore (32251)] = 104;
			optionsCache [TemplateDesigner.AllocateStore (32181)] = 105;
			optionsCache [TemplateDesigner.AllocateStore (33275)] = 106;
			optionsCache [TemplateDesigner.AllocateStore (31882)] = 107;
			optionsCache [TemplateDesigner.AllocateStore (32483)] = 108;
			// Third use of 32041. If the string matches, the earlier 97 is replaced by 109.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 109;
			optionsCache [TemplateDesigner.AllocateStore (33388)] = 110;
			// Fourth use of 32041 with 111. The next line passes the same argument again, so under
			// equal strings this value lasts only one step.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 111;
			// Fifth use of 32041, giving 112 when the string matches.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 112;
			optionsCache [TemplateDesigner.AllocateStore (31526)] = 113;
			optionsCache [TemplateDesigner.AllocateStore (31031)] = 114;
			optionsCache [TemplateDesigner.AllocateStore (31830)] = 115;
			optionsCache [TemplateDesigner.AllocateStore (32108)] = 116;
			// Sixth use of 32041, giving 117 when the string matches. One more assignment to this
			// argument follows, at 125.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 117;
			optionsCache [TemplateDesigner.AllocateStore (31948)] = 118;
			optionsCache [TemplateDesigner.AllocateStore (32416)] = 119;
			optionsCache [TemplateDesigner.AllocateStore (32272)] = 120;
			optionsCache [TemplateDesigner.AllocateStore (32636)] = 121;
			optionsCache [TemplateDesigner.AllocateStore (33740)] = 122;
			optionsCache [TemplateDesigner.AllocateStore (31909)] = 123;
			optionsCache [TemplateDesigner.AllocateStore (32561)] = 124;
			// Last line that passes 32041, so under equal strings its key keeps 125 once the
			// method returns. Readers looking up that string get 125, never 95.
			optionsCache [TemplateDesigner.AllocateStore (32041)] = 125;
			optionsCache [TemplateDesigner.AllocateStore (33853)] = 126;
			optionsCache [TemplateDesigner.AllocateStore (33369)] = 127;
			optionsCache [TemplateDesigner.AllocateStore (31691)] = 128;
			optionsCache [TemplateDesigner.AllocateStore (31712)] = 129;
			optionsCache [TemplateDesigner.AllocateStore (31721)] = 130;
			optionsCache [TemplateDesigner.AllocateStore (31790)] = 131;
			optionsCache [TemplateDesigner.AllocateStore (31755)] = 132;
			optionsCache [TemplateDesigner.AllocateStore (32741)] = 133;
			optionsCache [TemplateDesigner.AllocateStore (31775)] = 134;
			optionsCache [TemplateDesigner.AllocateStore (32326)] = 135;
			optionsCache [TemplateDesigner.AllocateStore (32917)] = 136;
			optionsCache [TemplateDesigner.AllocateStore (32434)] = 137;
			optionsCache [TemplateDesigner.AllocateStore (31855)] = 138;
			optionsCache [TemplateDesigner.AllocateStore (32610)] = 139;
			// 31129 was already used for value 13. If it returns the same string again, this line
			// moves that key from 13 to 140. No key is then left with the value 13.
			optionsCache [TemplateDesigner.AllocateStore (31129)] = 140;
			optionsCache [TemplateDesigner.AllocateStore (32834)] = 141;
			optionsCache [TemplateDesigner.AllocateStore (32283)] = 142;
			optionsCache [TemplateDesigner.AllocateStore (32760)] = 143;
			optionsCache [TemplateDesigner.AllocateStore (32677)] = 144;
			optionsCache [TemplateDesigner.AllocateStore (32811)] = 145;
			optionsCache [TemplateDesigner.AllocateStore (32890)] = 146;
			optionsCache [TemplateDesigner.AllocateStore (32240)] = 147;
			optionsCache [TemplateDesigner.AllocateStore (32631)] = 148;
			optionsCache [TemplateDesigner.AllocateStore (32022)] = 149;
			optionsCache [TemplateDesigner.AllocateStore (31993)] = 150;
			optionsCache [TemplateDesigner.AllocateStore (32352)] = 151;
			optionsCache [TemplateDesigner.AllocateStore (32587)] = 152;
			optionsCache [TemplateDesigner.AllocateStore (32488)] = 153;
			optionsCache [TemplateDesigner.AllocateStore (32135)] = 154;
			optionsCache [TemplateDesigner.AllocateStore (32707)] = 155;
			optionsCache [TemplateDesigner.AllocateStore (32662)] = 156;
			optionsCache [TemplateDesigner.AllocateStore (32784)] = 157;
			optionsCache [TemplateDesigner.AllocateStore (32204)] = 158;
			optionsCache [TemplateDesigner.AllocateStore (32991)] = 159;
			optionsCache [TemplateDesigner.AllocateStore (32936)] = 160;
			optionsCache [TemplateDesigner.AllocateStore (32949)] = 161;
			optionsCache [TemplateDesigner.AllocateStore (33015)] = 162;
			optionsCache [TemplateDesigner.AllocateStore (32972)] = 163;
			optionsCache [TemplateDesigner.AllocateStore (33004)] = 164;
			optionsCache [TemplateDesigner.AllocateStore (32429)] = 165;
			optionsCache [TemplateDesigner.AllocateStore (33028)] = 166;
			optionsCache [TemplateDesigner.AllocateStore (33100)] = 167;
			optionsCache [TemplateDesigner.AllocateStore (33045)] = 168;
			optionsCache [TemplateDesigner.AllocateStore (33058)] = 169;
			optionsCache [TemplateDesigner.AllocateStore (33081)] = 170;
			optionsCache [TemplateDesigner.AllocateStore (33168)] = 171;
			optionsCache [TemplateDesigner.AllocateStore (33113)] = 172;
			optionsCache [TemplateDesigner.AllocateStore (33126)] = 173;
			optionsCache [TemplateDesigner.AllocateStore (33149)] = 174;
			// Values keep climbing by one per line through this second, unordered half of the
			// list. The current position, 175, is all that decides each number.
			optionsCache [TemplateDesigner.AllocateStore (32655)] = 175;
			optionsCache [TemplateDesigner.AllocateStore (33181)] = 176;
			optionsCache [TemplateDesigner.AllocateStore (33249)] = 177;
			optionsCache [TemplateDesigner.AllocateStore (33194)] = 178;
			optionsCache [TemplateDesigner.AllocateStore (33207)] = 179;
			optionsCache [TemplateDesigner.AllocateStore (33262)] = 180;
			optionsCache [TemplateDesigner.AllocateStore (33230)] = 181;
			optionsCache [TemplateDesigner.AllocateStore (32873)] = 182;
			optionsCache [TemplateDesigner.AllocateStore (32470)] = 183;
			optionsCache [TemplateDesigner.AllocateStore (33343)] = 184;
			optionsCache [TemplateDesigner.AllocateStore (33288)] = 185;
			optionsCache [TemplateDesigner.AllocateStore (33301)] = 186;
			optionsCache [TemplateDesigner.AllocateStore (33324)] = 187;
			optionsCache [TemplateDesigner.AllocateStore (33356)] = 188;
			optionsCache [TemplateDesigner.AllocateStore (32696)] = 189;
			optionsCache [TemplateDesigner.AllocateStore (32566)] = 190;
			optionsCache [TemplateDesigner.AllocateStore (33456)] = 191;
			optionsCache [TemplateDesigner.AllocateStore (33401)] = 192;
			optionsCache [TemplateDesigner.AllocateStore (33414)] = 193;
			optionsCache [TemplateDesigner.AllocateStore (33480)] = 194;
			optionsCache [TemplateDesigner.AllocateStore (33437)] = 195;
			optionsCache [TemplateDesigner.AllocateStore (33469)] = 196;
			optionsCache [TemplateDesigner.AllocateStore (32513)] = 197;
			optionsCache [TemplateDesigner.AllocateStore (33493)] = 198;
			optionsCache [TemplateDesigner.AllocateStore (33565)] = 199;
			optionsCache [TemplateDesigner.AllocateStore (33510)] = 200;
			optionsCache [TemplateDesigner.AllocateStore (33523)] = 201;
			optionsCache [TemplateDesigner.AllocateStore (33546)] = 202;
			optionsCache [TemplateDesigner.AllocateStore (33633)] = 203;
			optionsCache [TemplateDesigner.AllocateStore (33578)] = 204;
			optionsCache [TemplateDesigner.AllocateStore (33591)] = 205;
			optionsCache [TemplateDesigner.AllocateStore (33614)] = 206;
			optionsCache [TemplateDesigner.AllocateStore (32866)] = 207;
			optionsCache [TemplateDesigner.AllocateStore (33646)] = 208;
			// From here to the end the values still run one per line: 209 here, and the last line
			// gives 222.
			optionsCache [TemplateDesigner.AllocateStore (33714)] = 209;
			optionsCache [TemplateDesigner.AllocateStore (33659)] = 210;
			optionsCache [TemplateDesigner.AllocateStore (33672)] = 211;
			optionsCache [TemplateDesigner.AllocateStore (33727)] = 212;
			optionsCache [TemplateDesigner.AllocateStore (33695)] = 213;
			optionsCache [TemplateDesigner.AllocateStore (32728)] = 214;
			optionsCache [TemplateDesigner.AllocateStore (32548)] = 215;
			optionsCache [TemplateDesigner.AllocateStore (33808)] = 216;
			optionsCache [TemplateDesigner.AllocateStore (33753)] = 217;
			optionsCache [TemplateDesigner.AllocateStore (33766)] = 218;
			optionsCache [TemplateDesigner.AllocateStore (33789)] = 219;
			optionsCache [TemplateDesigner.AllocateStore (33821)] = 220;
			optionsCache [TemplateDesigner.AllocateStore (32773)] = 221;
			// Final entry, 222, so 223 assignments run in all. If each repeated argument (six
			// extra uses of 32041, one extra of 31129) returns an equal string, at most 216
			// distinct keys remain. Fewer remain if other arguments also return equal strings.
			optionsCache [TemplateDesigner.AllocateStore (33834)] = 222;
		}
	}
}
