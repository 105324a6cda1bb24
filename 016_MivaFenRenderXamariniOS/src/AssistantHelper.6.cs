/*
 * Builds a table that maps strings to integer identifiers and stores it in the static optionsID
 * field. ProcessIcon creates a new Dictionary<String, Int32> and fills it with 223 assignments.
 * Each key is the string that CommandResolver.ShowVector returns for an integer argument. The
 * values run from 0 to 222 in source order. Keys are written through the indexer setter, so a key
 * produced more than once keeps the value from its last assignment instead of raising an error.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class AssistantHelper : EmulatorDictionary
    {
        /// <summary>
        /// Each call rebuilds the whole table from scratch. Two calls give dictionaries with the
        /// same contents only if ShowVector returns the same strings for the same arguments.
        /// Because it is private and static, only code inside AssistantHelper, in any of its
        /// partial parts, can call it, and it reads or writes no instance data.
        /// </summary>
        private static void ProcessIcon()
        {
			// A fresh dictionary replaces whatever optionsID held before, so no entries from an
			// earlier table survive. The field points at the new, empty dictionary before any key
			// is added. Code that reads optionsID while this method is still running therefore
			// sees only the entries added so far. The default string comparer is used, so lookups
			// match keys ordinally and case-sensitively.
			optionsID = new Dictionary<String, Int32>();
			// Each line pairs one string with the next integer in sequence. This line maps
			// ShowVector(30922) to 0, and each following line adds one, ending at 222. If
			// ShowVector returns null, the setter throws ArgumentNullException, and optionsID is
			// left holding only the entries written before that point.
			optionsID[CommandResolver.ShowVector(30922)] = 0;
			optionsID[CommandResolver.ShowVector(30933)] = 1;
			optionsID[CommandResolver.ShowVector(30946)] = 2;
			optionsID[CommandResolver.ShowVector(30963)] = 3;
			optionsID[CommandResolver.ShowVector(30984)] = 4;
			optionsID[CommandResolver.ShowVector(30997)] = 5;
			optionsID[CommandResolver.ShowVector(31012)] = 6;
			// The arguments are not sorted. Here 31807 sits between 31012 and 31052, yet it still
			// gets 7. A key's value depends only on its position in this sequence, not on the size
			// of its argument.
			optionsID[CommandResolver.ShowVector(31807)] = 7;
			optionsID[CommandResolver.ShowVector(31052)] = 8;
			optionsID[CommandResolver.ShowVector(31071)] = 9;
			optionsID[CommandResolver.ShowVector(31092)] = 10;
			optionsID[CommandResolver.ShowVector(31109)] = 11;
			optionsID[CommandResolver.ShowVector(31118)] = 12;
			optionsID[CommandResolver.ShowVector(31129)] = 13;
			optionsID[CommandResolver.ShowVector(31142)] = 14;
			optionsID[CommandResolver.ShowVector(31155)] = 15;
			optionsID[CommandResolver.ShowVector(31166)] = 16;
			optionsID[CommandResolver.ShowVector(31175)] = 17;
			optionsID[CommandResolver.ShowVector(31182)] = 18;
			optionsID[CommandResolver.ShowVector(31189)] = 19;
			optionsID[CommandResolver.ShowVector(31200)] = 20;
			optionsID[CommandResolver.ShowVector(31209)] = 21;
			optionsID[CommandResolver.ShowVector(31218)] = 22;
			optionsID[CommandResolver.ShowVector(31225)] = 23;
			optionsID[CommandResolver.ShowVector(31236)] = 24;
			optionsID[CommandResolver.ShowVector(31247)] = 25;
			optionsID[CommandResolver.ShowVector(31256)] = 26;
			optionsID[CommandResolver.ShowVector(31267)] = 27;
			optionsID[CommandResolver.ShowVector(31286)] = 28;
			optionsID[CommandResolver.ShowVector(31295)] = 29;
			optionsID[CommandResolver.ShowVector(31306)] = 30;
			optionsID[CommandResolver.ShowVector(31321)] = 31;
			optionsID[CommandResolver.ShowVector(31338)] = 32;
			// From here the arguments mostly rise in steps of 3, while the values still rise by
			// exactly one per line. The spacing of the arguments has no effect on the numbers
			// assigned.
			optionsID[CommandResolver.ShowVector(31343)] = 33;
			optionsID[CommandResolver.ShowVector(31346)] = 34;
			optionsID[CommandResolver.ShowVector(31349)] = 35;
			optionsID[CommandResolver.ShowVector(31352)] = 36;
			optionsID[CommandResolver.ShowVector(31355)] = 37;
			optionsID[CommandResolver.ShowVector(31358)] = 38;
			optionsID[CommandResolver.ShowVector(31361)] = 39;
			// Argument 166 is far below its neighbours but is treated like any other and maps to
			// 40. Argument 163, further down, maps to 54 in the same way.
			optionsID[CommandResolver.ShowVector(166)] = 40;
			optionsID[CommandResolver.ShowVector(31364)] = 41;
			optionsID[CommandResolver.ShowVector(31367)] = 42;
			optionsID[CommandResolver.ShowVector(31370)] = 43;
			optionsID[CommandResolver.ShowVector(31373)] = 44;
			optionsID[CommandResolver.ShowVector(31376)] = 45;
			optionsID[CommandResolver.ShowVector(31379)] = 46;
			optionsID[CommandResolver.ShowVector(31382)] = 47;
			optionsID[CommandResolver.ShowVector(31385)] = 48;
			optionsID[CommandResolver.ShowVector(31388)] = 49;
			optionsID[CommandResolver.ShowVector(31391)] = 50;
			optionsID[CommandResolver.ShowVector(31394)] = 51;
			optionsID[CommandResolver.ShowVector(31397)] = 52;
			optionsID[CommandResolver.ShowVector(31400)] = 53;
			optionsID[CommandResolver.ShowVector(163)] = 54;
			optionsID[CommandResolver.ShowVector(31403)] = 55;
			optionsID[CommandResolver.ShowVector(31406)] = 56;
			optionsID[CommandResolver.ShowVector(31409)] = 57;
			optionsID[CommandResolver.ShowVector(31412)] = 58;
			optionsID[CommandResolver.ShowVector(31415)] = 59;
			optionsID[CommandResolver.ShowVector(31438)] = 60;
			optionsID[CommandResolver.ShowVector(31457)] = 61;
			optionsID[CommandResolver.ShowVector(31482)] = 62;
			optionsID[CommandResolver.ShowVector(31505)] = 63;
			// 32229 breaks the run of nearby arguments and still takes the next value in order,
			// 64.
			optionsID[CommandResolver.ShowVector(32229)] = 64;
			optionsID[CommandResolver.ShowVector(31545)] = 65;
			optionsID[CommandResolver.ShowVector(31548)] = 66;
			optionsID[CommandResolver.ShowVector(31551)] = 67;
			optionsID[CommandResolver.ShowVector(31554)] = 68;
			optionsID[CommandResolver.ShowVector(31557)] = 69;
			optionsID[CommandResolver.ShowVector(31560)] = 70;
			optionsID[CommandResolver.ShowVector(31563)] = 71;
			optionsID[CommandResolver.ShowVector(31566)] = 72;
			optionsID[CommandResolver.ShowVector(31569)] = 73;
			optionsID[CommandResolver.ShowVector(31572)] = 74;
			optionsID[CommandResolver.ShowVector(31575)] = 75;
			optionsID[CommandResolver.ShowVector(31578)] = 76;
			optionsID[CommandResolver.ShowVector(31581)] = 77;
			optionsID[CommandResolver.ShowVector(31584)] = 78;
			optionsID[CommandResolver.ShowVector(31587)] = 79;
			optionsID[CommandResolver.ShowVector(31590)] = 80;
			optionsID[CommandResolver.ShowVector(31593)] = 81;
			optionsID[CommandResolver.ShowVector(31596)] = 82;
			optionsID[CommandResolver.ShowVector(31599)] = 83;
			optionsID[CommandResolver.ShowVector(31602)] = 84;
			optionsID[CommandResolver.ShowVector(31605)] = 85;
			optionsID[CommandResolver.ShowVector(31608)] = 86;
			optionsID[CommandResolver.ShowVector(31611)] = 87;
			optionsID[CommandResolver.ShowVector(31614)] = 88;
			optionsID[CommandResolver.ShowVector(31617)] = 89;
			optionsID[CommandResolver.ShowVector(31620)] = 90;
			optionsID[CommandResolver.ShowVector(31623)] = 91;
			optionsID[CommandResolver.ShowVector(31642)] = 92;
			optionsID[CommandResolver.ShowVector(31649)] = 93;
			optionsID[CommandResolver.ShowVector(31670)] = 94;
			// ShowVector(32041) supplies the key here for 95 and again for 97, 109, 111, 112, 117
			// and 125. If it returns the same string each time, each later assignment overwrites
			// the previous value for that key.
			optionsID[CommandResolver.ShowVector(32041)] = 95;
			optionsID[CommandResolver.ShowVector(38015)] = 96;
			// As a trace of that overwrite: if the strings are equal, the key from 32041 holds 97
			// after this line instead of the 95 set two lines earlier.
			optionsID[CommandResolver.ShowVector(32041)] = 97;
			optionsID[CommandResolver.ShowVector(32054)] = 98;
			optionsID[CommandResolver.ShowVector(31762)] = 99;
			optionsID[CommandResolver.ShowVector(32083)] = 100;
			optionsID[CommandResolver.ShowVector(32164)] = 101;
			optionsID[CommandResolver.ShowVector(31961)] = 102;
			optionsID[CommandResolver.ShowVector(31974)] = 103;
			optionsID[CommandResolver.ShowVector(32251)] = 104;
			optionsID[CommandResolver.ShowVector(32181)] = 105;
			optionsID[CommandResolver.ShowVector(33275)] = 106;
			optionsID[CommandResolver.ShowVector(31882)] = 107;
			optionsID[CommandResolver.ShowVector(32483)] = 108;
			optionsID[CommandResolver.ShowVector(32041)] = 109;
			optionsID[CommandResolver.ShowVector(33388)] = 110;
			optionsID[CommandResolver.ShowVector(32041)] = 111;
			// Two consecutive assignments here reuse argument 32041 for 111 and 112. If the
			// strings match, the key moves from 111 to 112 with nothing in between reading it, so
			// 111 is never reachable through that key.
			optionsID[CommandResolver.ShowVector(32041)] = 112;
			optionsID[CommandResolver.ShowVector(31526)] = 113;
			optionsID[CommandResolver.ShowVector(31031)] = 114;
			optionsID[CommandResolver.ShowVector(31830)] = 115;
			optionsID[CommandResolver.ShowVector(32108)] = 116;
			optionsID[CommandResolver.ShowVector(32041)] = 117;
			optionsID[CommandResolver.ShowVector(31948)] = 118;
			optionsID[CommandResolver.ShowVector(32416)] = 119;
			optionsID[CommandResolver.ShowVector(32272)] = 120;
			optionsID[CommandResolver.ShowVector(32636)] = 121;
			optionsID[CommandResolver.ShowVector(33740)] = 122;
			optionsID[CommandResolver.ShowVector(31909)] = 123;
			optionsID[CommandResolver.ShowVector(32561)] = 124;
			// This is the last use of argument 32041. If its string is the same each time, a
			// lookup on it returns 125 once the method finishes.
			optionsID[CommandResolver.ShowVector(32041)] = 125;
			optionsID[CommandResolver.ShowVector(33853)] = 126;
			optionsID[CommandResolver.ShowVector(33369)] = 127;
			optionsID[CommandResolver.ShowVector(31691)] = 128;
			optionsID[CommandResolver.ShowVector(31712)] = 129;
			optionsID[CommandResolver.ShowVector(31721)] = 130;
			optionsID[CommandResolver.ShowVector(31790)] = 131;
			optionsID[CommandResolver.ShowVector(31755)] = 132;
			optionsID[CommandResolver.ShowVector(32741)] = 133;
			optionsID[CommandResolver.ShowVector(31775)] = 134;
			optionsID[CommandResolver.ShowVector(32326)] = 135;
			optionsID[CommandResolver.ShowVector(32917)] = 136;
			optionsID[CommandResolver.ShowVector(32434)] = 137;
			optionsID[CommandResolver.ShowVector(31855)] = 138;
			optionsID[CommandResolver.ShowVector(32610)] = 139;
			// ShowVector(31129) also supplied the key for 13 near the top. If it returns the same
			// string here, assigning 140 replaces 13, and a lookup on that string returns 140.
			optionsID[CommandResolver.ShowVector(31129)] = 140;
			optionsID[CommandResolver.ShowVector(32834)] = 141;
			optionsID[CommandResolver.ShowVector(32283)] = 142;
			optionsID[CommandResolver.ShowVector(32760)] = 143;
			optionsID[CommandResolver.ShowVector(32677)] = 144;
			optionsID[CommandResolver.ShowVector(32811)] = 145;
			optionsID[CommandResolver.ShowVector(32890)] = 146;
			optionsID[CommandResolver.ShowVector(32240)] = 147;
			optionsID[CommandResolver.ShowVector(32631)] = 148;
			optionsID[CommandResolver.ShowVector(32022)] = 149;
			optionsID[CommandResolver.ShowVector(31993)] = 150;
			optionsID[CommandResolver.ShowVector(32352)] = 151;
			optionsID[CommandResolver.ShowVector(32587)] = 152;
			optionsID[CommandResolver.ShowVector(32488)] = 153;
			optionsID[CommandResolver.ShowVector(32135)] = 154;
			optionsID[CommandResolver.ShowVector(32707)] = 155;
			optionsID[CommandResolver.ShowVector(32662)] = 156;
			optionsID[CommandResolver.ShowVector(32784)] = 157;
			optionsID[CommandResolver.ShowVector(32204)] = 158;
			optionsID[CommandResolver.ShowVector(32991)] = 159;
			optionsID[CommandResolver.ShowVector(32936)] = 160;
			optionsID[CommandResolver.ShowVector(32949)] = 161;
			optionsID[CommandResolver.ShowVector(33015)] = 162;
			optionsID[CommandResolver.ShowVector(32972)] = 163;
			optionsID[CommandResolver.ShowVector(33004)] = 164;
			optionsID[CommandResolver.ShowVector(32429)] = 165;
			optionsID[CommandResolver.ShowVector(33028)] = 166;
			optionsID[CommandResolver.ShowVector(33100)] = 167;
			optionsID[CommandResolver.ShowVector(33045)] = 168;
			optionsID[CommandResolver.ShowVector(33058)] = 169;
			optionsID[CommandResolver.ShowVector(33081)] = 170;
			optionsID[CommandResolver.ShowVector(33168)] = 171;
			optionsID[CommandResolver.ShowVector(33113)] = 172;
			optionsID[CommandResolver.ShowVector(33126)] = 173;
			optionsID[CommandResolver.ShowVector(33149)] = 174;
			optionsID[CommandResolver.ShowVector(32655)] = 175;
			optionsID[CommandResolver.ShowVector(33181)] = 176;
			optionsID[CommandResolver.ShowVector(33249)] = 177;
			// The pattern holds to the end. 32566 gets 190 right after 32696 got 189, so the order
			// of the lines, not the arguments, decides each number.
			optionsID[CommandResolver.ShowVector(33194)] = 178;
			optionsID[CommandResolver.ShowVector(33207)] = 179;
			optionsID[CommandResolver.ShowVector(33262)] = 180;
			optionsID[CommandResolver.ShowVector(33230)] = 181;
			optionsID[CommandResolver.ShowVector(32873)] = 182;
			optionsID[CommandResolver.ShowVector(32470)] = 183;
			optionsID[CommandResolver.ShowVector(33343)] = 184;
			optionsID[CommandResolver.ShowVector(33288)] = 185;
			optionsID[CommandResolver.ShowVector(33301)] = 186;
			optionsID[CommandResolver.ShowVector(33324)] = 187;
			optionsID[CommandResolver.ShowVector(33356)] = 188;
			optionsID[CommandResolver.ShowVector(32696)] = 189;
			optionsID[CommandResolver.ShowVector(32566)] = 190;
			optionsID[CommandResolver.ShowVector(33456)] = 191;
			optionsID[CommandResolver.ShowVector(33401)] = 192;
			optionsID[CommandResolver.ShowVector(33414)] = 193;
			optionsID[CommandResolver.ShowVector(33480)] = 194;
			optionsID[CommandResolver.ShowVector(33437)] = 195;
			optionsID[CommandResolver.ShowVector(33469)] = 196;
			optionsID[CommandResolver.ShowVector(32513)] = 197;
			optionsID[CommandResolver.ShowVector(33493)] = 198;
			optionsID[CommandResolver.ShowVector(33565)] = 199;
			optionsID[CommandResolver.ShowVector(33510)] = 200;
			optionsID[CommandResolver.ShowVector(33523)] = 201;
			optionsID[CommandResolver.ShowVector(33546)] = 202;
			optionsID[CommandResolver.ShowVector(33633)] = 203;
			optionsID[CommandResolver.ShowVector(33578)] = 204;
			optionsID[CommandResolver.ShowVector(33591)] = 205;
			optionsID[CommandResolver.ShowVector(33614)] = 206;
			optionsID[CommandResolver.ShowVector(32866)] = 207;
			optionsID[CommandResolver.ShowVector(33646)] = 208;
			optionsID[CommandResolver.ShowVector(33714)] = 209;
			optionsID[CommandResolver.ShowVector(33659)] = 210;
			optionsID[CommandResolver.ShowVector(33672)] = 211;
			optionsID[CommandResolver.ShowVector(33727)] = 212;
			optionsID[CommandResolver.ShowVector(33695)] = 213;
			optionsID[CommandResolver.ShowVector(32728)] = 214;
			optionsID[CommandResolver.ShowVector(32548)] = 215;
			optionsID[CommandResolver.ShowVector(33808)] = 216;
			optionsID[CommandResolver.ShowVector(33753)] = 217;
			optionsID[CommandResolver.ShowVector(33766)] = 218;
			optionsID[CommandResolver.ShowVector(33789)] = 219;
			optionsID[CommandResolver.ShowVector(33821)] = 220;
			optionsID[CommandResolver.ShowVector(32773)] = 221;
			// The final assignment gives 222, the highest value. If the repeated arguments return
			// equal strings, the finished dictionary holds fewer than 223 entries. In that case
			// values such as 13 and 95 never come back from a lookup. Distinct arguments that
			// happen to return equal strings would lower the count further in the same way.
			optionsID[CommandResolver.ShowVector(33834)] = 222;
        }
    }
}
