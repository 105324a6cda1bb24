/*
 * Fills the static dictionary idCount with string keys, each made by
 * ToolbarService.NavigateProcess from an integer argument. Each key is paired with the running
 * position of its row, from 0 through 223. ChangeStream is the only member shown, and it replaces
 * the whole dictionary before filling it, so each call starts from an empty map instead of adding
 * to an older one. The result is held only in the static field, so every user of the class shares
 * one map.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class ReferenceSettings : ResourceStack
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is the new idCount. The new
        /// dictionary is stored in the field before any entry is added, so code that reads idCount
        /// before this method returns sees only the rows filled so far. Callers should let it
        /// finish before looking anything up.
        /// </summary>
        static void ChangeStream()
        {
			// A fresh dictionary with the default string comparer, so keys match by exact ordinal,
			// case-sensitive text. Whatever the field held before is dropped, not merged.
			idCount = new Dictionary<string, int> ();
			// The indexer is used, not Add, so a key already present has its value replaced rather
			// than raising an exception. If NavigateProcess ever returned null, this indexer would
			// throw ArgumentNullException and leave idCount holding only the earlier rows. Each
			// value is the row's place in the list: the key made from 30922 maps to 0.
			idCount [ToolbarService.NavigateProcess (30922)] = 0;
			idCount [ToolbarService.NavigateProcess (30933)] = 1;
			idCount [ToolbarService.NavigateProcess (30946)] = 2;
			idCount [ToolbarService.NavigateProcess (30963)] = 3;
			idCount [ToolbarService.NavigateProcess (30984)] = 4;
			idCount [ToolbarService.NavigateProcess (30997)] = 5;
			idCount [ToolbarService.NavigateProcess (31012)] = 6;
			// Most arguments climb from row to row, but the value does not follow them. 31807 lies
			// between 31012 and 31052 in size, yet its key still gets 7, because only the row's
			// position sets the value.
			idCount [ToolbarService.NavigateProcess (31807)] = 7;
			idCount [ToolbarService.NavigateProcess (31052)] = 8;
			idCount [ToolbarService.NavigateProcess (31071)] = 9;
			idCount [ToolbarService.NavigateProcess (31092)] = 10;
			idCount [ToolbarService.NavigateProcess (31109)] = 11;
			idCount [ToolbarService.NavigateProcess (31118)] = 12;
			// The key from 31129 gets 13 here, but the same argument appears again further down
			// with 140. If equal arguments give equal strings, that later row replaces this value,
			// and no key ends up mapped to 13.
			idCount [ToolbarService.NavigateProcess (31129)] = 13;
			idCount [ToolbarService.NavigateProcess (31142)] = 14;
			idCount [ToolbarService.NavigateProcess (31155)] = 15;
			idCount [ToolbarService.NavigateProcess (31166)] = 16;
			idCount [ToolbarService.NavigateProcess (31175)] = 17;
			idCount [ToolbarService.NavigateProcess (31182)] = 18;
			idCount [ToolbarService.NavigateProcess (31189)] = 19;
			idCount [ToolbarService.NavigateProcess (31200)] = 20;
			idCount [ToolbarService.NavigateProcess (31209)] = 21;
			idCount [ToolbarService.NavigateProcess (31218)] = 22;
			idCount [ToolbarService.NavigateProcess (31225)] = 23;
			idCount [ToolbarService.NavigateProcess (31236)] = 24;
			idCount [ToolbarService.NavigateProcess (31247)] = 25;
			idCount [ToolbarService.NavigateProcess (31256)] = 26;
			idCount [ToolbarService.NavigateProcess (31267)] = 27;
			idCount [ToolbarService.NavigateProcess (31286)] = 28;
			idCount [ToolbarService.NavigateProcess (31295)] = 29;
			idCount [ToolbarService.NavigateProcess (31306)] = 30;
			idCount [ToolbarService.NavigateProcess (31321)] = 31;
			idCount [ToolbarService.NavigateProcess (31338)] = 32;
			idCount [ToolbarService.NavigateProcess (31343)] = 33;
			idCount [ToolbarService.NavigateProcess (31346)] = 34;
			idCount [ToolbarService.NavigateProcess (31349)] = 35;
			idCount [ToolbarService.NavigateProcess (31352)] = 36;
			idCount [ToolbarService.NavigateProcess (31355)] = 37;
			idCount [ToolbarService.NavigateProcess (31358)] = 38;
			idCount [ToolbarService.NavigateProcess (31361)] = 39;
			// An argument far outside the neighbouring range still takes the next position, so 166
			// maps to 40. The dictionary sees only the returned string, never how the arguments
			// relate as numbers.
			idCount [ToolbarService.NavigateProcess (166)] = 40;
			idCount [ToolbarService.NavigateProcess (31364)] = 41;
			idCount [ToolbarService.NavigateProcess (31367)] = 42;
			idCount [ToolbarService.NavigateProcess (31370)] = 43;
			idCount [ToolbarService.NavigateProcess (31373)] = 44;
			idCount [ToolbarService.NavigateProcess (31376)] = 45;
			idCount [ToolbarService.NavigateProcess (31379)] = 46;
			idCount [ToolbarService.NavigateProcess (31382)] = 47;
			idCount [ToolbarService.NavigateProcess (31385)] = 48;
			idCount [ToolbarService.NavigateProcess (31388)] = 49;
			idCount [ToolbarService.NavigateProcess (31391)] = 50;
			idCount [ToolbarService.NavigateProcess (31394)] = 51;
			idCount [ToolbarService.NavigateProcess (31397)] = 52;
			idCount [ToolbarService.NavigateProcess (31400)] = 53;
			// Like 166 above, the small argument 163 gets the next position in sequence, 54.
			idCount [ToolbarService.NavigateProcess (163)] = 54;
			idCount [ToolbarService.NavigateProcess (31403)] = 55;
			idCount [ToolbarService.NavigateProcess (31406)] = 56;
			idCount [ToolbarService.NavigateProcess (31409)] = 57;
			idCount [ToolbarService.NavigateProcess (31412)] = 58;
			idCount [ToolbarService.NavigateProcess (31415)] = 59;
			idCount [ToolbarService.NavigateProcess (31438)] = 60;
			idCount [ToolbarService.NavigateProcess (31457)] = 61;
			idCount [ToolbarService.NavigateProcess (31482)] = 62;
			idCount [ToolbarService.NavigateProcess (31505)] = 63;
			// Values stay strictly consecutive even where the argument jumps, so 32229 lands at 64
			// between 31505 and 31545.
			idCount [ToolbarService.NavigateProcess (32229)] = 64;
			idCount [ToolbarService.NavigateProcess (31545)] = 65;
			idCount [ToolbarService.NavigateProcess (31548)] = 66;
			idCount [ToolbarService.NavigateProcess (31551)] = 67;
			idCount [ToolbarService.NavigateProcess (31554)] = 68;
			idCount [ToolbarService.NavigateProcess (31557)] = 69;
			idCount [ToolbarService.NavigateProcess (31560)] = 70;
			idCount [ToolbarService.NavigateProcess (31563)] = 71;
			idCount [ToolbarService.NavigateProcess (31566)] = 72;
			idCount [ToolbarService.NavigateProcess (31569)] = 73;
			idCount [ToolbarService.NavigateProcess (31572)] = 74;
			idCount [ToolbarService.NavigateProcess (31575)] = 75;
			idCount [ToolbarService.NavigateProcess (31578)] = 76;
			idCount [ToolbarService.NavigateProcess (31581)] = 77;
			idCount [ToolbarService.NavigateProcess (31584)] = 78;
			idCount [ToolbarService.NavigateProcess (31587)] = 79;
			idCount [ToolbarService.NavigateProcess (31590)] = 80;
			idCount [ToolbarService.NavigateProcess (31593)] = 81;
			idCount [ToolbarService.NavigateProcess (31596)] = 82;
			idCount [ToolbarService.NavigateProcess (31599)] = 83;
			idCount [ToolbarService.NavigateProcess (31602)] = 84;
			idCount [ToolbarService.NavigateProcess (31605)] = 85;
			idCount [ToolbarService.NavigateProcess (31608)] = 86;
			idCount [ToolbarService.NavigateProcess (31611)] = 87;
			idCount [ToolbarService.NavigateProcess (31614)] = 88;
			idCount [ToolbarService.NavigateProcess (31617)] = 89;
			idCount [ToolbarService.NavigateProcess (31620)] = 90;
			idCount [ToolbarService.NavigateProcess (31623)] = 91;
			idCount [ToolbarService.NavigateProcess (31642)] = 92;
			idCount [ToolbarService.NavigateProcess (31649)] = 93;
			idCount [ToolbarService.NavigateProcess (31670)] = 94;
			// First of seven rows that pass 32041. If NavigateProcess returns the same string for
			// the same argument, the later rows overwrite this one in turn: 95, then 97, 109, 111,
			// 112, 117 and finally 125. Only 125 survives, and lookups never return the earlier
			// numbers.
			idCount [ToolbarService.NavigateProcess (32041)] = 95;
			idCount [ToolbarService.NavigateProcess (38015)] = 96;
			// Second use of 32041. Under the same assumption it replaces the 95 set a few rows up
			// with 97.
			idCount [ToolbarService.NavigateProcess (32041)] = 97;
			idCount [ToolbarService.NavigateProcess (32054)] = 98;
			idCount [ToolbarService.NavigateProcess (31762)] = 99;
			idCount [ToolbarService.NavigateProcess (32083)] = 100;
			idCount [ToolbarService.NavigateProcess (32164)] = 101;
			idCount [ToolbarService.NavigateProcess (31961)] = 102;
			idCount [ToolbarService.NavigateProcess (31974)] = 103;
			idCount [ToolbarService.NavigateProcess (32251)] = 104;
			idCount [ToolbarService.NavigateProcess (32181)] = 105;
			idCount [ToolbarService.NavigateProcess (33275)] = 106;
			idCount [ToolbarService.NavigateProcess (31882)] = 107;
			idCount [ToolbarService.NavigateProcess (32483)] = 108;
			// Third use of 32041, now 109. It still gets overwritten by the rows that follow.
			idCount [ToolbarService.NavigateProcess (32041)] = 109;
			idCount [ToolbarService.NavigateProcess (33388)] = 110;
			idCount [ToolbarService.NavigateProcess (32041)] = 111;
			idCount [ToolbarService.NavigateProcess (32041)] = 112;
			idCount [ToolbarService.NavigateProcess (31526)] = 113;
			idCount [ToolbarService.NavigateProcess (31031)] = 114;
			idCount [ToolbarService.NavigateProcess (31830)] = 115;
			idCount [ToolbarService.NavigateProcess (32108)] = 116;
			// Sixth use of 32041, setting 117 before the final row replaces it.
			idCount [ToolbarService.NavigateProcess (32041)] = 117;
			idCount [ToolbarService.NavigateProcess (31948)] = 118;
			idCount [ToolbarService.NavigateProcess (32416)] = 119;
			idCount [ToolbarService.NavigateProcess (32272)] = 120;
			idCount [ToolbarService.NavigateProcess (32636)] = 121;
			idCount [ToolbarService.NavigateProcess (33740)] = 122;
			idCount [ToolbarService.NavigateProcess (31909)] = 123;
			idCount [ToolbarService.NavigateProcess (32561)] = 124;
			// Last use of 32041, so 125 is the value the key keeps once the method ends, given
			// equal strings for equal arguments.
			idCount [ToolbarService.NavigateProcess (32041)] = 125;
			idCount [ToolbarService.NavigateProcess (33853)] = 126;
			idCount [ToolbarService.NavigateProcess (33369)] = 127;
			idCount [ToolbarService.NavigateProcess (31691)] = 128;
			idCount [ToolbarService.NavigateProcess (31712)] = 129;
			idCount [ToolbarService.NavigateProcess (31721)] = 130;
			idCount [ToolbarService.NavigateProcess (31790)] = 131;
			idCount [ToolbarService.NavigateProcess (31755)] = 132;
			idCount [ToolbarService.NavigateProcess (32741)] = 133;
			idCount [ToolbarService.NavigateProcess (31775)] = 134;
			idCount [ToolbarService.NavigateProcess (32326)] = 135;
			idCount [ToolbarService.NavigateProcess (32917)] = 136;
			idCount [ToolbarService.NavigateProcess (32434)] = 137;
			idCount [ToolbarService.NavigateProcess (31855)] = 138;
			idCount [ToolbarService.NavigateProcess (32610)] = 139;
			// Second use of 31129. Assuming the same string comes back, this changes that key from
			// 13 to 140.
			idCount [ToolbarService.NavigateProcess (31129)] = 140;
			idCount [ToolbarService.NavigateProcess (32834)] = 141;
			idCount [ToolbarService.NavigateProcess (32283)] = 142;
			idCount [ToolbarService.NavigateProcess (32760)] = 143;
			idCount [ToolbarService.NavigateProcess (32677)] = 144;
			idCount [ToolbarService.NavigateProcess (32811)] = 145;
			idCount [ToolbarService.NavigateProcess (32890)] = 146;
			idCount [ToolbarService.NavigateProcess (32240)] = 147;
			idCount [ToolbarService.NavigateProcess (32631)] = 148;
			idCount [ToolbarService.NavigateProcess (32022)] = 149;
			idCount [ToolbarService.NavigateProcess (31993)] = 150;
			idCount [ToolbarService.NavigateProcess (32352)] = 151;
			idCount [ToolbarService.NavigateProcess (32587)] = 152;
			idCount [ToolbarService.NavigateProcess (32488)] = 153;
			idCount [ToolbarService.NavigateProcess (32135)] = 154;
			idCount [ToolbarService.NavigateProcess (32707)] = 155;
			idCount [ToolbarService.NavigateProcess (32662)] = 156;
			idCount [ToolbarService.NavigateProcess (32784)] = 157;
			idCount [ToolbarService.NavigateProcess (32204)] = 158;
			idCount [ToolbarService.NavigateProcess (32991)] = 159;
			idCount [ToolbarService.NavigateProcess (32936)] = 160;
			idCount [ToolbarService.NavigateProcess (32949)] = 161;
			idCount [ToolbarService.NavigateProcess (33015)] = 162;
			idCount [ToolbarService.NavigateProcess (32972)] = 163;
			idCount [ToolbarService.NavigateProcess (33004)] = 164;
			idCount [ToolbarService.NavigateProcess (32429)] = 165;
			idCount [ToolbarService.NavigateProcess (33028)] = 166;
			idCount [ToolbarService.NavigateProcess (33100)] = 167;
			idCount [ToolbarService.NavigateProcess (33045)] = 168;
			idCount [ToolbarService.NavigateProcess (33058)] = 169;
			idCount [ToolbarService.NavigateProcess (33081)] = 170;
			idCount [ToolbarService.NavigateProcess (33168)] = 171;
			idCount [ToolbarService.NavigateProcess (33113)] = 172;
			idCount [ToolbarService.NavigateProcess (33126)] = 173;
			idCount [ToolbarService.NavigateProcess (33149)] = 174;
			idCount [ToolbarService.NavigateProcess (32655)] = 175;
			idCount [ToolbarService.NavigateProcess (33181)] = 176;
			idCount [ToolbarService.NavigateProcess (33249)] = 177;
			idCount [ToolbarService.NavigateProcess (33194)] = 178;
			idCount [ToolbarService.NavigateProcess (33207)] = 179;
			idCount [ToolbarService.NavigateProcess (33262)] = 180;
			idCount [ToolbarService.NavigateProcess (33230)] = 181;
			// The numbering keeps counting rows even where keys collapse, so this row still gets
			// 182. The skipped values (13, 95, 97, 109, 111, 112, 117) stay as gaps in the set of
			// stored values, and the surviving numbers are not shifted down to close them.
			idCount [ToolbarService.NavigateProcess (32873)] = 182;
			idCount [ToolbarService.NavigateProcess (32470)] = 183;
			idCount [ToolbarService.NavigateProcess (33343)] = 184;
			idCount [ToolbarService.NavigateProcess (33288)] = 185;
			idCount [ToolbarService.NavigateProcess (33301)] = 186;
			idCount [ToolbarService.NavigateProcess (33324)] = 187;
			idCount [ToolbarService.NavigateProcess (33356)] = 188;
			idCount [ToolbarService.NavigateProcess (32696)] = 189;
			idCount [ToolbarService.NavigateProcess (32566)] = 190;
			idCount [ToolbarService.NavigateProcess (33456)] = 191;
			idCount [ToolbarService.NavigateProcess (33401)] = 192;
			idCount [ToolbarService.NavigateProcess (33414)] = 193;
			idCount [ToolbarService.NavigateProcess (33480)] = 194;
			idCount [ToolbarService.NavigateProcess (33437)] = 195;
			idCount [ToolbarService.NavigateProcess (33469)] = 196;
			idCount [ToolbarService.NavigateProcess (32513)] = 197;
			idCount [ToolbarService.NavigateProcess (33493)] = 198;
			idCount [ToolbarService.NavigateProcess (33565)] = 199;
			idCount [ToolbarService.NavigateProcess (33510)] = 200;
			idCount [ToolbarService.NavigateProcess (33523)] = 201;
			idCount [ToolbarService.NavigateProcess (33546)] = 202;
			idCount [ToolbarService.NavigateProcess (33633)] = 203;
			idCount [ToolbarService.NavigateProcess (33578)] = 204;
			idCount [ToolbarService.NavigateProcess (33591)] = 205;
			idCount [ToolbarService.NavigateProcess (33614)] = 206;
			idCount [ToolbarService.NavigateProcess (32866)] = 207;
			idCount [ToolbarService.NavigateProcess (33646)] = 208;
			idCount [ToolbarService.NavigateProcess (33714)] = 209;
			idCount [ToolbarService.NavigateProcess (33659)] = 210;
			idCount [ToolbarService.NavigateProcess (33672)] = 211;
			idCount [ToolbarService.NavigateProcess (33727)] = 212;
			idCount [ToolbarService.NavigateProcess (33695)] = 213;
			idCount [ToolbarService.NavigateProcess (32728)] = 214;
			idCount [ToolbarService.NavigateProcess (32548)] = 215;
			idCount [ToolbarService.NavigateProcess (33808)] = 216;
			idCount [ToolbarService.NavigateProcess (33753)] = 217;
			idCount [ToolbarService.NavigateProcess (33766)] = 218;
			idCount [ToolbarService.NavigateProcess (33789)] = 219;
			idCount [ToolbarService.NavigateProcess (33821)] = 220;
			idCount [ToolbarService.NavigateProcess (32773)] = 221;
			idCount [ToolbarService.NavigateProcess (33834)] = 222;
			// Final row, value 223, making 224 assignments in all. Because rows with repeated
			// arguments collapse onto one key, idCount holds at most 217 entries afterwards,
			// assuming equal arguments give equal strings. It could hold fewer if different
			// arguments ever produced the same string. A new row added below would take 224, and
			// reusing an argument already listed would replace that key's earlier value instead of
			// adding an entry.
			idCount [ToolbarService.NavigateProcess (32855)] = 223;
        }
    }
}
