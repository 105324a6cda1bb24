/*
 * Builds a table that maps strings to small integer codes. The static method CleanToolbox replaces
 * the shared static field reasonHeader with a new dictionary. It then fills the dictionary with
 * 223 indexer assignments. Each key comes from MenuItemOptions.ShowDomain called with a numeric
 * argument, and the values run from 0 to 222 in written order. Only static state is touched, so no
 * instance of XmlFileOptions is needed. Some arguments appear more than once, so the finished
 * table can hold fewer than 223 keys, and some codes in 0 to 222 may have no key pointing to them.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class XmlFileOptions : PathSite
    {
        /// <summary>
        /// Rebuilds reasonHeader from scratch on each call, so calling it again yields the same
        /// contents as the first call, provided ShowDomain returns the same strings for the same
        /// arguments. The method returns nothing; its only result is the reassigned field. Any
        /// caller that reads reasonHeader needs this method to have run first, because the field is
        /// only filled here.
        /// </summary>
        static void CleanToolbox()
        {
            // The new dictionary is stored in the field before any entry is added. Code that reads
            // reasonHeader while this method is still running sees a partly filled table. Code
            // that captured the earlier dictionary object keeps that old object and does not see
            // the new one. The default comparer for string keys compares ordinally and is
            // case-sensitive, so two strings that differ only in letter case become separate keys.
            reasonHeader = new Dictionary<string, int>();
            // The indexer is used rather than Add. When a key is already present, its value is
            // silently replaced instead of throwing an ArgumentException. If ShowDomain ever
            // returned null, the indexer would throw ArgumentNullException and the rest of the
            // table would stay unfilled.
            reasonHeader[MenuItemOptions.ShowDomain(30922)] = 0;
            reasonHeader[MenuItemOptions.ShowDomain(30933)] = 1;
            // The argument 31129 is passed again further down, where it is given code 140. If both
            // calls return the same string, that later assignment overwrites this one, and a
            // lookup of that string yields 140 rather than 13.
            reasonHeader[MenuItemOptions.ShowDomain(30946)] = 2;
            reasonHeader[MenuItemOptions.ShowDomain(30963)] = 3;
            reasonHeader[MenuItemOptions.ShowDomain(30984)] = 4;
            reasonHeader[MenuItemOptions.ShowDomain(30997)] = 5;
            reasonHeader[MenuItemOptions.ShowDomain(31012)] = 6;
            reasonHeader[MenuItemOptions.ShowDomain(31807)] = 7;
            reasonHeader[MenuItemOptions.ShowDomain(31052)] = 8;
            reasonHeader[MenuItemOptions.ShowDomain(31071)] = 9;
            reasonHeader[MenuItemOptions.ShowDomain(31092)] = 10;
            reasonHeader[MenuItemOptions.ShowDomain(31109)] = 11;
            reasonHeader[MenuItemOptions.ShowDomain(31118)] = 12;
            reasonHeader[MenuItemOptions.ShowDomain(31129)] = 13;
            reasonHeader[MenuItemOptions.ShowDomain(31142)] = 14;
            reasonHeader[MenuItemOptions.ShowDomain(31155)] = 15;
            reasonHeader[MenuItemOptions.ShowDomain(31166)] = 16;
            reasonHeader[MenuItemOptions.ShowDomain(31175)] = 17;
            reasonHeader[MenuItemOptions.ShowDomain(31182)] = 18;
            reasonHeader[MenuItemOptions.ShowDomain(31189)] = 19;
            reasonHeader[MenuItemOptions.ShowDomain(31200)] = 20;
            reasonHeader[MenuItemOptions.ShowDomain(31209)] = 21;
            reasonHeader[MenuItemOptions.ShowDomain(31218)] = 22;
            reasonHeader[MenuItemOptions.ShowDomain(31225)] = 23;
            reasonHeader[MenuItemOptions.ShowDomain(31236)] = 24;
            reasonHeader[MenuItemOptions.ShowDomain(31247)] = 25;
            reasonHeader[MenuItemOptions.ShowDomain(31256)] = 26;
            reasonHeader[MenuItemOptions.ShowDomain(31267)] = 27;
            reasonHeader[MenuItemOptions.ShowDomain(31286)] = 28;
            reasonHeader[MenuItemOptions.ShowDomain(31295)] = 29;
            reasonHeader[MenuItemOptions.ShowDomain(31306)] = 30;
            reasonHeader[MenuItemOptions.ShowDomain(31321)] = 31;
            reasonHeader[MenuItemOptions.ShowDomain(31338)] = 32;
            reasonHeader[MenuItemOptions.ShowDomain(31343)] = 33;
            reasonHeader[MenuItemOptions.ShowDomain(31346)] = 34;
            reasonHeader[MenuItemOptions.ShowDomain(31349)] = 35;
            reasonHeader[MenuItemOptions.ShowDomain(31352)] = 36;
            reasonHeader[MenuItemOptions.ShowDomain(31355)] = 37;
            reasonHeader[MenuItemOptions.ShowDomain(31358)] = 38;
            reasonHeader[MenuItemOptions.ShowDomain(31361)] = 39;
            // The arguments are not sorted, and a few are far smaller than their neighbours, such
            // as 166 here and 163 below. The code assigned to each key is set only by its position
            // in this sequence, never by the size of the argument.
            reasonHeader[MenuItemOptions.ShowDomain(166)] = 40;
            reasonHeader[MenuItemOptions.ShowDomain(31364)] = 41;
            reasonHeader[MenuItemOptions.ShowDomain(31367)] = 42;
            reasonHeader[MenuItemOptions.ShowDomain(31370)] = 43;
            reasonHeader[MenuItemOptions.ShowDomain(31373)] = 44;
            reasonHeader[MenuItemOptions.ShowDomain(31376)] = 45;
            reasonHeader[MenuItemOptions.ShowDomain(31379)] = 46;
            reasonHeader[MenuItemOptions.ShowDomain(31382)] = 47;
            reasonHeader[MenuItemOptions.ShowDomain(31385)] = 48;
            reasonHeader[MenuItemOptions.ShowDomain(31388)] = 49;
            reasonHeader[MenuItemOptions.ShowDomain(31391)] = 50;
            reasonHeader[MenuItemOptions.ShowDomain(31394)] = 51;
            reasonHeader[MenuItemOptions.ShowDomain(31397)] = 52;
            reasonHeader[MenuItemOptions.ShowDomain(31400)] = 53;
            // The value follows the row order, not the argument. Reordering, inserting or deleting
            // any row shifts every later code by one and changes what existing lookups return.
            reasonHeader[MenuItemOptions.ShowDomain(163)] = 54;
            reasonHeader[MenuItemOptions.ShowDomain(31403)] = 55;
            reasonHeader[MenuItemOptions.ShowDomain(31406)] = 56;
            reasonHeader[MenuItemOptions.ShowDomain(31409)] = 57;
            reasonHeader[MenuItemOptions.ShowDomain(31412)] = 58;
            reasonHeader[MenuItemOptions.ShowDomain(31415)] = 59;
            reasonHeader[MenuItemOptions.ShowDomain(31438)] = 60;
            reasonHeader[MenuItemOptions.ShowDomain(31457)] = 61;
            reasonHeader[MenuItemOptions.ShowDomain(31482)] = 62;
            reasonHeader[MenuItemOptions.ShowDomain(31505)] = 63;
            // Here the argument jumps to 32229, between runs in the 31500 range. As elsewhere, the
            // resulting code is simply the next number in sequence.
            reasonHeader[MenuItemOptions.ShowDomain(32229)] = 64;
            reasonHeader[MenuItemOptions.ShowDomain(31545)] = 65;
            reasonHeader[MenuItemOptions.ShowDomain(31548)] = 66;
            reasonHeader[MenuItemOptions.ShowDomain(31551)] = 67;
            reasonHeader[MenuItemOptions.ShowDomain(31554)] = 68;
            reasonHeader[MenuItemOptions.ShowDomain(31557)] = 69;
            reasonHeader[MenuItemOptions.ShowDomain(31560)] = 70;
            reasonHeader[MenuItemOptions.ShowDomain(31563)] = 71;
            reasonHeader[MenuItemOptions.ShowDomain(31566)] = 72;
            reasonHeader[MenuItemOptions.ShowDomain(31569)] = 73;
            reasonHeader[MenuItemOptions.ShowDomain(31572)] = 74;
            reasonHeader[MenuItemOptions.ShowDomain(31575)] = 75;
            reasonHeader[MenuItemOptions.ShowDomain(31578)] = 76;
            reasonHeader[MenuItemOptions.ShowDomain(31581)] = 77;
            reasonHeader[MenuItemOptions.ShowDomain(31584)] = 78;
            reasonHeader[MenuItemOptions.ShowDomain(31587)] = 79;
            reasonHeader[MenuItemOptions.ShowDomain(31590)] = 80;
            reasonHeader[MenuItemOptions.ShowDomain(31593)] = 81;
            reasonHeader[MenuItemOptions.ShowDomain(31596)] = 82;
            reasonHeader[MenuItemOptions.ShowDomain(31599)] = 83;
            reasonHeader[MenuItemOptions.ShowDomain(31602)] = 84;
            reasonHeader[MenuItemOptions.ShowDomain(31605)] = 85;
            reasonHeader[MenuItemOptions.ShowDomain(31608)] = 86;
            reasonHeader[MenuItemOptions.ShowDomain(31611)] = 87;
            reasonHeader[MenuItemOptions.ShowDomain(31614)] = 88;
            reasonHeader[MenuItemOptions.ShowDomain(31617)] = 89;
            reasonHeader[MenuItemOptions.ShowDomain(31620)] = 90;
            reasonHeader[MenuItemOptions.ShowDomain(31623)] = 91;
            reasonHeader[MenuItemOptions.ShowDomain(31642)] = 92;
            reasonHeader[MenuItemOptions.ShowDomain(31649)] = 93;
            reasonHeader[MenuItemOptions.ShowDomain(31670)] = 94;
            // This is the first of seven assignments that pass 32041 to ShowDomain. The others
            // carry codes 97, 109, 111, 112, 117 and 125.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 95;
            reasonHeader[MenuItemOptions.ShowDomain(38015)] = 96;
            // Worked trace: if 32041 returns the same string each time, the key is set to 95, then
            // 97, 109, 111, 112 and 117 in turn. It finally holds 125, so codes 95, 97, 109, 111,
            // 112 and 117 end up with no key from this argument.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 97;
            reasonHeader[MenuItemOptions.ShowDomain(32054)] = 98;
            reasonHeader[MenuItemOptions.ShowDomain(31762)] = 99;
            reasonHeader[MenuItemOptions.ShowDomain(32083)] = 100;
            reasonHeader[MenuItemOptions.ShowDomain(32164)] = 101;
            reasonHeader[MenuItemOptions.ShowDomain(31961)] = 102;
            reasonHeader[MenuItemOptions.ShowDomain(31974)] = 103;
            reasonHeader[MenuItemOptions.ShowDomain(32251)] = 104;
            reasonHeader[MenuItemOptions.ShowDomain(32181)] = 105;
            reasonHeader[MenuItemOptions.ShowDomain(33275)] = 106;
            reasonHeader[MenuItemOptions.ShowDomain(31882)] = 107;
            reasonHeader[MenuItemOptions.ShowDomain(32483)] = 108;
            // Another repeat of 32041. Under the trace above, its value is overwritten again
            // before the method ends.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 109;
            reasonHeader[MenuItemOptions.ShowDomain(33388)] = 110;
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 111;
            // Two repeats of 32041 sit next to each other here. Under the overwrite rule, the
            // value 111 from the row above is replaced at once by 112.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 112;
            reasonHeader[MenuItemOptions.ShowDomain(31526)] = 113;
            reasonHeader[MenuItemOptions.ShowDomain(31031)] = 114;
            reasonHeader[MenuItemOptions.ShowDomain(31830)] = 115;
            reasonHeader[MenuItemOptions.ShowDomain(32108)] = 116;
            // Another repeat of 32041. If the strings match, 117 is replaced when the argument is
            // passed again with code 125.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 117;
            reasonHeader[MenuItemOptions.ShowDomain(31948)] = 118;
            reasonHeader[MenuItemOptions.ShowDomain(32416)] = 119;
            reasonHeader[MenuItemOptions.ShowDomain(32272)] = 120;
            reasonHeader[MenuItemOptions.ShowDomain(32636)] = 121;
            reasonHeader[MenuItemOptions.ShowDomain(33740)] = 122;
            reasonHeader[MenuItemOptions.ShowDomain(31909)] = 123;
            reasonHeader[MenuItemOptions.ShowDomain(32561)] = 124;
            // The last assignment for 32041. If every call with that argument yields the same
            // string, this is the value a lookup returns once the method finishes.
            reasonHeader[MenuItemOptions.ShowDomain(32041)] = 125;
            reasonHeader[MenuItemOptions.ShowDomain(33853)] = 126;
            reasonHeader[MenuItemOptions.ShowDomain(33369)] = 127;
            reasonHeader[MenuItemOptions.ShowDomain(31691)] = 128;
            reasonHeader[MenuItemOptions.ShowDomain(31712)] = 129;
            reasonHeader[MenuItemOptions.ShowDomain(31721)] = 130;
            reasonHeader[MenuItemOptions.ShowDomain(31790)] = 131;
            reasonHeader[MenuItemOptions.ShowDomain(31755)] = 132;
            reasonHeader[MenuItemOptions.ShowDomain(32741)] = 133;
            reasonHeader[MenuItemOptions.ShowDomain(31775)] = 134;
            reasonHeader[MenuItemOptions.ShowDomain(32326)] = 135;
            reasonHeader[MenuItemOptions.ShowDomain(32917)] = 136;
            reasonHeader[MenuItemOptions.ShowDomain(32434)] = 137;
            reasonHeader[MenuItemOptions.ShowDomain(31855)] = 138;
            reasonHeader[MenuItemOptions.ShowDomain(32610)] = 139;
            // The second use of 31129, following code 13 above. This later row decides what a
            // lookup of that string finally returns.
            reasonHeader[MenuItemOptions.ShowDomain(31129)] = 140;
            reasonHeader[MenuItemOptions.ShowDomain(32834)] = 141;
            reasonHeader[MenuItemOptions.ShowDomain(32283)] = 142;
            reasonHeader[MenuItemOptions.ShowDomain(32760)] = 143;
            reasonHeader[MenuItemOptions.ShowDomain(32677)] = 144;
            reasonHeader[MenuItemOptions.ShowDomain(32811)] = 145;
            reasonHeader[MenuItemOptions.ShowDomain(32890)] = 146;
            reasonHeader[MenuItemOptions.ShowDomain(32240)] = 147;
            reasonHeader[MenuItemOptions.ShowDomain(32631)] = 148;
            reasonHeader[MenuItemOptions.ShowDomain(32022)] = 149;
            reasonHeader[MenuItemOptions.ShowDomain(31993)] = 150;
            reasonHeader[MenuItemOptions.ShowDomain(32352)] = 151;
            reasonHeader[MenuItemOptions.ShowDomain(32587)] = 152;
            reasonHeader[MenuItemOptions.ShowDomain(32488)] = 153;
            reasonHeader[MenuItemOptions.ShowDomain(32135)] = 154;
            reasonHeader[MenuItemOptions.ShowDomain(32707)] = 155;
            reasonHeader[MenuItemOptions.ShowDomain(32662)] = 156;
            reasonHeader[MenuItemOptions.ShowDomain(32784)] = 157;
            reasonHeader[MenuItemOptions.ShowDomain(32204)] = 158;
            reasonHeader[MenuItemOptions.ShowDomain(32991)] = 159;
            reasonHeader[MenuItemOptions.ShowDomain(32936)] = 160;
            reasonHeader[MenuItemOptions.ShowDomain(32949)] = 161;
            reasonHeader[MenuItemOptions.ShowDomain(33015)] = 162;
            reasonHeader[MenuItemOptions.ShowDomain(32972)] = 163;
            reasonHeader[MenuItemOptions.ShowDomain(33004)] = 164;
            reasonHeader[MenuItemOptions.ShowDomain(32429)] = 165;
            reasonHeader[MenuItemOptions.ShowDomain(33028)] = 166;
            reasonHeader[MenuItemOptions.ShowDomain(33100)] = 167;
            reasonHeader[MenuItemOptions.ShowDomain(33045)] = 168;
            // From about this point the arguments fall mostly in the 33000 range, interleaved with
            // a few from the 32000s. The codes still increase by exactly one per row.
            reasonHeader[MenuItemOptions.ShowDomain(33058)] = 169;
            reasonHeader[MenuItemOptions.ShowDomain(33081)] = 170;
            reasonHeader[MenuItemOptions.ShowDomain(33168)] = 171;
            reasonHeader[MenuItemOptions.ShowDomain(33113)] = 172;
            reasonHeader[MenuItemOptions.ShowDomain(33126)] = 173;
            reasonHeader[MenuItemOptions.ShowDomain(33149)] = 174;
            reasonHeader[MenuItemOptions.ShowDomain(32655)] = 175;
            reasonHeader[MenuItemOptions.ShowDomain(33181)] = 176;
            reasonHeader[MenuItemOptions.ShowDomain(33249)] = 177;
            reasonHeader[MenuItemOptions.ShowDomain(33194)] = 178;
            reasonHeader[MenuItemOptions.ShowDomain(33207)] = 179;
            reasonHeader[MenuItemOptions.ShowDomain(33262)] = 180;
            reasonHeader[MenuItemOptions.ShowDomain(33230)] = 181;
            reasonHeader[MenuItemOptions.ShowDomain(32873)] = 182;
            reasonHeader[MenuItemOptions.ShowDomain(32470)] = 183;
            reasonHeader[MenuItemOptions.ShowDomain(33343)] = 184;
            reasonHeader[MenuItemOptions.ShowDomain(33288)] = 185;
            reasonHeader[MenuItemOptions.ShowDomain(33301)] = 186;
            reasonHeader[MenuItemOptions.ShowDomain(33324)] = 187;
            reasonHeader[MenuItemOptions.ShowDomain(33356)] = 188;
            reasonHeader[MenuItemOptions.ShowDomain(32696)] = 189;
            reasonHeader[MenuItemOptions.ShowDomain(32566)] = 190;
            reasonHeader[MenuItemOptions.ShowDomain(33456)] = 191;
            reasonHeader[MenuItemOptions.ShowDomain(33401)] = 192;
            reasonHeader[MenuItemOptions.ShowDomain(33414)] = 193;
            reasonHeader[MenuItemOptions.ShowDomain(33480)] = 194;
            reasonHeader[MenuItemOptions.ShowDomain(33437)] = 195;
            reasonHeader[MenuItemOptions.ShowDomain(33469)] = 196;
            reasonHeader[MenuItemOptions.ShowDomain(32513)] = 197;
            reasonHeader[MenuItemOptions.ShowDomain(33493)] = 198;
            reasonHeader[MenuItemOptions.ShowDomain(33565)] = 199;
            reasonHeader[MenuItemOptions.ShowDomain(33510)] = 200;
            reasonHeader[MenuItemOptions.ShowDomain(33523)] = 201;
            reasonHeader[MenuItemOptions.ShowDomain(33546)] = 202;
            reasonHeader[MenuItemOptions.ShowDomain(33633)] = 203;
            reasonHeader[MenuItemOptions.ShowDomain(33578)] = 204;
            reasonHeader[MenuItemOptions.ShowDomain(33591)] = 205;
            reasonHeader[MenuItemOptions.ShowDomain(33614)] = 206;
            reasonHeader[MenuItemOptions.ShowDomain(32866)] = 207;
            reasonHeader[MenuItemOptions.ShowDomain(33646)] = 208;
            reasonHeader[MenuItemOptions.ShowDomain(33714)] = 209;
            reasonHeader[MenuItemOptions.ShowDomain(33659)] = 210;
            reasonHeader[MenuItemOptions.ShowDomain(33672)] = 211;
            reasonHeader[MenuItemOptions.ShowDomain(33727)] = 212;
            reasonHeader[MenuItemOptions.ShowDomain(33695)] = 213;
            reasonHeader[MenuItemOptions.ShowDomain(32728)] = 214;
            reasonHeader[MenuItemOptions.ShowDomain(32548)] = 215;
            reasonHeader[MenuItemOptions.ShowDomain(33808)] = 216;
            reasonHeader[MenuItemOptions.ShowDomain(33753)] = 217;
            reasonHeader[MenuItemOptions.ShowDomain(33766)] = 218;
            reasonHeader[MenuItemOptions.ShowDomain(33789)] = 219;
            reasonHeader[MenuItemOptions.ShowDomain(33821)] = 220;
            reasonHeader[MenuItemOptions.ShowDomain(32773)] = 221;
            // The last and highest code, 222. A new entry added after this row with code 223 would
            // leave all existing codes unchanged, while an entry inserted anywhere above would
            // renumber everything after it.
            reasonHeader[MenuItemOptions.ShowDomain(33834)] = 222;
        }
    }
}
