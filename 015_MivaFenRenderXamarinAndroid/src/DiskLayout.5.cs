/*
 * Builds a static lookup table that maps strings, each fetched from PageTable.ListMemory by a
 * numeric argument, to integers written as literals from 0 to 222. UnregisterSelection allocates a
 * new Dictionary, stores it in captionInstance and then fills it in one fixed sequence, so each
 * call discards the previous table. Entries are written through the indexer, so a string produced
 * more than once keeps the value of its last assignment. Because of that, the finished table can
 * hold fewer entries than there are assignment lines.
 */
using MivaFen.Graphics;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Pdf;
using Path = System.IO.Path;
using Android.Util;

namespace MivaFen.Render.Xamarin.Android {
    internal partial class DiskLayout : WindowCollection {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is repointing the static
        /// captionInstance field to a freshly filled dictionary. Running it again rebuilds the same
        /// content from scratch rather than adding to the earlier table, as long as ListMemory
        /// returns the same strings for the same arguments.
        /// </summary>
        private static void UnregisterSelection() {
            // The new dictionary is stored in the field before any entry is added. Code that reads
            // captionInstance during the fill sees a partial table. Code still holding the
            // previous instance keeps its old contents. Keys use the default string comparer, so
            // matching is ordinal and case-sensitive.
            captionInstance = new Dictionary<string, int>();
                // Each line uses the indexer rather than Add, so a repeated key overwrites instead
                // of throwing ArgumentException. A null string from ListMemory would make the
                // indexer throw ArgumentNullException, leaving the already-published dictionary
                // only partly filled. The literal values count up by one in line order and are
                // independent of the argument passed to ListMemory.
                captionInstance[PageTable.ListMemory(30922)] = 0;
				captionInstance[PageTable.ListMemory(30933)] = 1;
				captionInstance[PageTable.ListMemory(30946)] = 2;
				captionInstance[PageTable.ListMemory(30963)] = 3;
				captionInstance[PageTable.ListMemory(30984)] = 4;
				captionInstance[PageTable.ListMemory(30997)] = 5;
				captionInstance[PageTable.ListMemory(31012)] = 6;
				// The argument 31807 breaks the rising run of arguments around it. The stored
				// value 7 still follows line order, because values come only from the literal on
				// each line.
				captionInstance[PageTable.ListMemory(31807)] = 7;
				captionInstance[PageTable.ListMemory(31052)] = 8;
				captionInstance[PageTable.ListMemory(31071)] = 9;
				captionInstance[PageTable.ListMemory(31092)] = 10;
				captionInstance[PageTable.ListMemory(31109)] = 11;
				captionInstance[PageTable.ListMemory(31118)] = 12;
				// ListMemory(31129) is requested again further down with the value 140. If both
				// calls return the same string, that later line replaces 13, so a lookup of this
				// string yields 140.
				captionInstance[PageTable.ListMemory(31129)] = 13;
				captionInstance[PageTable.ListMemory(31142)] = 14;
				captionInstance[PageTable.ListMemory(31155)] = 15;
				captionInstance[PageTable.ListMemory(31166)] = 16;
				captionInstance[PageTable.ListMemory(31175)] = 17;
				captionInstance[PageTable.ListMemory(31182)] = 18;
				captionInstance[PageTable.ListMemory(31189)] = 19;
				captionInstance[PageTable.ListMemory(31200)] = 20;
				captionInstance[PageTable.ListMemory(31209)] = 21;
				captionInstance[PageTable.ListMemory(31218)] = 22;
				captionInstance[PageTable.ListMemory(31225)] = 23;
				captionInstance[PageTable.ListMemory(31236)] = 24;
				captionInstance[PageTable.ListMemory(31247)] = 25;
				captionInstance[PageTable.ListMemory(31256)] = 26;
				captionInstance[PageTable.ListMemory(31267)] = 27;
				captionInstance[PageTable.ListMemory(31286)] = 28;
				captionInstance[PageTable.ListMemory(31295)] = 29;
				captionInstance[PageTable.ListMemory(31306)] = 30;
				captionInstance[PageTable.ListMemory(31321)] = 31;
				captionInstance[PageTable.ListMemory(31338)] = 32;
				// Many consecutive arguments from here on differ by 3, interrupted by 166, 163 and
				// a few larger jumps. That spacing lies only in the argument literals; the stored
				// values still rise by exactly one per line.
				captionInstance[PageTable.ListMemory(31343)] = 33;
				captionInstance[PageTable.ListMemory(31346)] = 34;
				captionInstance[PageTable.ListMemory(31349)] = 35;
				captionInstance[PageTable.ListMemory(31352)] = 36;
				captionInstance[PageTable.ListMemory(31355)] = 37;
				captionInstance[PageTable.ListMemory(31358)] = 38;
				captionInstance[PageTable.ListMemory(31361)] = 39;
				// The argument 166 lies far below its neighbours, as does 163 further down. Mixing
				// argument ranges has no effect on the stored value, which is the literal 40.
				captionInstance[PageTable.ListMemory(166)] = 40;
				captionInstance[PageTable.ListMemory(31364)] = 41;
				captionInstance[PageTable.ListMemory(31367)] = 42;
				captionInstance[PageTable.ListMemory(31370)] = 43;
				captionInstance[PageTable.ListMemory(31373)] = 44;
				captionInstance[PageTable.ListMemory(31376)] = 45;
				captionInstance[PageTable.ListMemory(31379)] = 46;
				captionInstance[PageTable.ListMemory(31382)] = 47;
				captionInstance[PageTable.ListMemory(31385)] = 48;
				captionInstance[PageTable.ListMemory(31388)] = 49;
				captionInstance[PageTable.ListMemory(31391)] = 50;
				captionInstance[PageTable.ListMemory(31394)] = 51;
				captionInstance[PageTable.ListMemory(31397)] = 52;
				captionInstance[PageTable.ListMemory(31400)] = 53;
				captionInstance[PageTable.ListMemory(163)] = 54;
				captionInstance[PageTable.ListMemory(31403)] = 55;
				captionInstance[PageTable.ListMemory(31406)] = 56;
				captionInstance[PageTable.ListMemory(31409)] = 57;
				captionInstance[PageTable.ListMemory(31412)] = 58;
				captionInstance[PageTable.ListMemory(31415)] = 59;
				captionInstance[PageTable.ListMemory(31438)] = 60;
				captionInstance[PageTable.ListMemory(31457)] = 61;
				captionInstance[PageTable.ListMemory(31482)] = 62;
				captionInstance[PageTable.ListMemory(31505)] = 63;
				// The argument 32229 sits between 31505 and 31545. This does not affect the value
				// 64.
				captionInstance[PageTable.ListMemory(32229)] = 64;
				captionInstance[PageTable.ListMemory(31545)] = 65;
				captionInstance[PageTable.ListMemory(31548)] = 66;
				captionInstance[PageTable.ListMemory(31551)] = 67;
				captionInstance[PageTable.ListMemory(31554)] = 68;
				captionInstance[PageTable.ListMemory(31557)] = 69;
				captionInstance[PageTable.ListMemory(31560)] = 70;
				captionInstance[PageTable.ListMemory(31563)] = 71;
				captionInstance[PageTable.ListMemory(31566)] = 72;
				captionInstance[PageTable.ListMemory(31569)] = 73;
				captionInstance[PageTable.ListMemory(31572)] = 74;
				captionInstance[PageTable.ListMemory(31575)] = 75;
				captionInstance[PageTable.ListMemory(31578)] = 76;
				captionInstance[PageTable.ListMemory(31581)] = 77;
				captionInstance[PageTable.ListMemory(31584)] = 78;
				captionInstance[PageTable.ListMemory(31587)] = 79;
				captionInstance[PageTable.ListMemory(31590)] = 80;
				captionInstance[PageTable.ListMemory(31593)] = 81;
				captionInstance[PageTable.ListMemory(31596)] = 82;
				captionInstance[PageTable.ListMemory(31599)] = 83;
				captionInstance[PageTable.ListMemory(31602)] = 84;
				captionInstance[PageTable.ListMemory(31605)] = 85;
				captionInstance[PageTable.ListMemory(31608)] = 86;
				captionInstance[PageTable.ListMemory(31611)] = 87;
				captionInstance[PageTable.ListMemory(31614)] = 88;
				captionInstance[PageTable.ListMemory(31617)] = 89;
				captionInstance[PageTable.ListMemory(31620)] = 90;
				captionInstance[PageTable.ListMemory(31623)] = 91;
				captionInstance[PageTable.ListMemory(31642)] = 92;
				captionInstance[PageTable.ListMemory(31649)] = 93;
				captionInstance[PageTable.ListMemory(31670)] = 94;
				// ListMemory(32041) is called again for values 97, 109, 111, 112, 117 and 125. If
				// those calls give equal strings, each one overwrites the previous, and only 125
				// survives. Lookups would then never return 95 or any of the intermediate values
				// for that key.
				captionInstance[PageTable.ListMemory(32041)] = 95;
				captionInstance[PageTable.ListMemory(38015)] = 96;
				captionInstance[PageTable.ListMemory(32041)] = 97;
				captionInstance[PageTable.ListMemory(32054)] = 98;
				captionInstance[PageTable.ListMemory(31762)] = 99;
				captionInstance[PageTable.ListMemory(32083)] = 100;
				captionInstance[PageTable.ListMemory(32164)] = 101;
				captionInstance[PageTable.ListMemory(31961)] = 102;
				captionInstance[PageTable.ListMemory(31974)] = 103;
				captionInstance[PageTable.ListMemory(32251)] = 104;
				captionInstance[PageTable.ListMemory(32181)] = 105;
				captionInstance[PageTable.ListMemory(33275)] = 106;
				captionInstance[PageTable.ListMemory(31882)] = 107;
				captionInstance[PageTable.ListMemory(32483)] = 108;
				// This is another write to the key fetched with 32041, replacing whatever value 97
				// left behind when the strings are equal.
				captionInstance[PageTable.ListMemory(32041)] = 109;
				captionInstance[PageTable.ListMemory(33388)] = 110;
				captionInstance[PageTable.ListMemory(32041)] = 111;
				captionInstance[PageTable.ListMemory(32041)] = 112;
				captionInstance[PageTable.ListMemory(31526)] = 113;
				captionInstance[PageTable.ListMemory(31031)] = 114;
				captionInstance[PageTable.ListMemory(31830)] = 115;
				captionInstance[PageTable.ListMemory(32108)] = 116;
				captionInstance[PageTable.ListMemory(32041)] = 117;
				captionInstance[PageTable.ListMemory(31948)] = 118;
				captionInstance[PageTable.ListMemory(32416)] = 119;
				captionInstance[PageTable.ListMemory(32272)] = 120;
				captionInstance[PageTable.ListMemory(32636)] = 121;
				captionInstance[PageTable.ListMemory(33740)] = 122;
				captionInstance[PageTable.ListMemory(31909)] = 123;
				captionInstance[PageTable.ListMemory(32561)] = 124;
				// This is the last assignment using 32041, so under equal strings it fixes the
				// final value 125 for that key. Moving any earlier 32041 line below this one would
				// change the stored number.
				captionInstance[PageTable.ListMemory(32041)] = 125;
				captionInstance[PageTable.ListMemory(33853)] = 126;
				captionInstance[PageTable.ListMemory(33369)] = 127;
				captionInstance[PageTable.ListMemory(31691)] = 128;
				captionInstance[PageTable.ListMemory(31712)] = 129;
				captionInstance[PageTable.ListMemory(31721)] = 130;
				captionInstance[PageTable.ListMemory(31790)] = 131;
				captionInstance[PageTable.ListMemory(31755)] = 132;
				captionInstance[PageTable.ListMemory(32741)] = 133;
				captionInstance[PageTable.ListMemory(31775)] = 134;
				captionInstance[PageTable.ListMemory(32326)] = 135;
				captionInstance[PageTable.ListMemory(32917)] = 136;
				captionInstance[PageTable.ListMemory(32434)] = 137;
				captionInstance[PageTable.ListMemory(31855)] = 138;
				captionInstance[PageTable.ListMemory(32610)] = 139;
				// This is the second use of 31129 after the value 13. Being later, its 140 is what
				// remains for that string when both calls agree.
				captionInstance[PageTable.ListMemory(31129)] = 140;
				captionInstance[PageTable.ListMemory(32834)] = 141;
				captionInstance[PageTable.ListMemory(32283)] = 142;
				captionInstance[PageTable.ListMemory(32760)] = 143;
				captionInstance[PageTable.ListMemory(32677)] = 144;
				captionInstance[PageTable.ListMemory(32811)] = 145;
				captionInstance[PageTable.ListMemory(32890)] = 146;
				captionInstance[PageTable.ListMemory(32240)] = 147;
				captionInstance[PageTable.ListMemory(32631)] = 148;
				captionInstance[PageTable.ListMemory(32022)] = 149;
				captionInstance[PageTable.ListMemory(31993)] = 150;
				captionInstance[PageTable.ListMemory(32352)] = 151;
				captionInstance[PageTable.ListMemory(32587)] = 152;
				captionInstance[PageTable.ListMemory(32488)] = 153;
				captionInstance[PageTable.ListMemory(32135)] = 154;
				captionInstance[PageTable.ListMemory(32707)] = 155;
				captionInstance[PageTable.ListMemory(32662)] = 156;
				captionInstance[PageTable.ListMemory(32784)] = 157;
				captionInstance[PageTable.ListMemory(32204)] = 158;
				// From here the arguments jump back and forth without any order. Only line
				// position decides which literal value each string receives, and only when a
				// string repeats does position also decide which assignment wins.
				captionInstance[PageTable.ListMemory(32991)] = 159;
				captionInstance[PageTable.ListMemory(32936)] = 160;
				captionInstance[PageTable.ListMemory(32949)] = 161;
				captionInstance[PageTable.ListMemory(33015)] = 162;
				captionInstance[PageTable.ListMemory(32972)] = 163;
				captionInstance[PageTable.ListMemory(33004)] = 164;
				captionInstance[PageTable.ListMemory(32429)] = 165;
				captionInstance[PageTable.ListMemory(33028)] = 166;
				captionInstance[PageTable.ListMemory(33100)] = 167;
				captionInstance[PageTable.ListMemory(33045)] = 168;
				captionInstance[PageTable.ListMemory(33058)] = 169;
				captionInstance[PageTable.ListMemory(33081)] = 170;
				captionInstance[PageTable.ListMemory(33168)] = 171;
				captionInstance[PageTable.ListMemory(33113)] = 172;
				captionInstance[PageTable.ListMemory(33126)] = 173;
				captionInstance[PageTable.ListMemory(33149)] = 174;
				captionInstance[PageTable.ListMemory(32655)] = 175;
				captionInstance[PageTable.ListMemory(33181)] = 176;
				captionInstance[PageTable.ListMemory(33249)] = 177;
				captionInstance[PageTable.ListMemory(33194)] = 178;
				captionInstance[PageTable.ListMemory(33207)] = 179;
				captionInstance[PageTable.ListMemory(33262)] = 180;
				captionInstance[PageTable.ListMemory(33230)] = 181;
				captionInstance[PageTable.ListMemory(32873)] = 182;
				captionInstance[PageTable.ListMemory(32470)] = 183;
				captionInstance[PageTable.ListMemory(33343)] = 184;
				captionInstance[PageTable.ListMemory(33288)] = 185;
				captionInstance[PageTable.ListMemory(33301)] = 186;
				captionInstance[PageTable.ListMemory(33324)] = 187;
				captionInstance[PageTable.ListMemory(33356)] = 188;
				captionInstance[PageTable.ListMemory(32696)] = 189;
				captionInstance[PageTable.ListMemory(32566)] = 190;
				captionInstance[PageTable.ListMemory(33456)] = 191;
				captionInstance[PageTable.ListMemory(33401)] = 192;
				captionInstance[PageTable.ListMemory(33414)] = 193;
				captionInstance[PageTable.ListMemory(33480)] = 194;
				captionInstance[PageTable.ListMemory(33437)] = 195;
				captionInstance[PageTable.ListMemory(33469)] = 196;
				captionInstance[PageTable.ListMemory(32513)] = 197;
				captionInstance[PageTable.ListMemory(33493)] = 198;
				captionInstance[PageTable.ListMemory(33565)] = 199;
				captionInstance[PageTable.ListMemory(33510)] = 200;
				captionInstance[PageTable.ListMemory(33523)] = 201;
				captionInstance[PageTable.ListMemory(33546)] = 202;
				captionInstance[PageTable.ListMemory(33633)] = 203;
				captionInstance[PageTable.ListMemory(33578)] = 204;
				captionInstance[PageTable.ListMemory(33591)] = 205;
				captionInstance[PageTable.ListMemory(33614)] = 206;
				captionInstance[PageTable.ListMemory(32866)] = 207;
				captionInstance[PageTable.ListMemory(33646)] = 208;
				captionInstance[PageTable.ListMemory(33714)] = 209;
				captionInstance[PageTable.ListMemory(33659)] = 210;
				captionInstance[PageTable.ListMemory(33672)] = 211;
				captionInstance[PageTable.ListMemory(33727)] = 212;
				captionInstance[PageTable.ListMemory(33695)] = 213;
				captionInstance[PageTable.ListMemory(32728)] = 214;
				captionInstance[PageTable.ListMemory(32548)] = 215;
				captionInstance[PageTable.ListMemory(33808)] = 216;
				captionInstance[PageTable.ListMemory(33753)] = 217;
				captionInstance[PageTable.ListMemory(33766)] = 218;
				captionInstance[PageTable.ListMemory(33789)] = 219;
				captionInstance[PageTable.ListMemory(33821)] = 220;
				captionInstance[PageTable.ListMemory(32773)] = 221;
				// The final entry stores 222. Because repeated keys collapse, Count ends at 223
				// minus the number of overwritten keys, for example 216 if the six later 32041
				// calls and the second 31129 call all repeat earlier strings. Code using this
				// table should not assume Count equals 223 or that every value from 0 to 222 is
				// still reachable.
				captionInstance[PageTable.ListMemory(33834)] = 222;
		}
    }
}
