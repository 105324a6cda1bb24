/*
 * Builds a lookup in the static field messageInstance that maps strings, each returned by
 * WindowQueue.ExitOptions for an integer argument, to integer codes 0 through 222. AllocateClient
 * is the only member here: it creates a new Dictionary and fills it with 223 indexer assignments
 * in a fixed order. The indexer adds a missing key or overwrites an existing one instead of
 * throwing, so an argument used more than once leaves its key with the value from its last
 * assignment. Each value is a literal on its own statement, so reordering statements changes the
 * final map only where keys repeat.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
  internal partial class PageTree : AddinLoader
  {
    /// <summary>
    /// Takes no input and returns nothing; its result is the state of messageInstance afterwards.
    /// Every call rebuilds the whole table from scratch and calls ExitOptions once per statement,
    /// 223 calls in all.
    /// </summary>
    private static void AllocateClient()
    {
      // Assigning a new Dictionary replaces whatever messageInstance held before, so entries added
      // elsewhere earlier are dropped. The default string comparer is used, which compares
      // ordinally and case-sensitively, so a later lookup must match the returned string exactly.
      messageInstance = new Dictionary<string, int>();
      // Indexer assignment inserts an absent key and replaces the value of a present one, so a
      // repeat never throws, unlike Add. A null key does throw ArgumentNullException, which would
      // stop the build partway and leave messageInstance holding only the entries already added,
      // because the dictionary was assigned before filling began.
      messageInstance[WindowQueue.ExitOptions(30922)] = 0;
      messageInstance[WindowQueue.ExitOptions(30933)] = 1;
      messageInstance[WindowQueue.ExitOptions(30946)] = 2;
      messageInstance[WindowQueue.ExitOptions(30963)] = 3;
      messageInstance[WindowQueue.ExitOptions(30984)] = 4;
      messageInstance[WindowQueue.ExitOptions(30997)] = 5;
      messageInstance[WindowQueue.ExitOptions(31012)] = 6;
      // Values follow statement order, not argument order: argument 31807 sits between much
      // smaller neighbours yet maps to 7, because only the string it returns matters as a key.
      messageInstance[WindowQueue.ExitOptions(31807)] = 7;
      messageInstance[WindowQueue.ExitOptions(31052)] = 8;
      messageInstance[WindowQueue.ExitOptions(31071)] = 9;
      messageInstance[WindowQueue.ExitOptions(31092)] = 10;
      messageInstance[WindowQueue.ExitOptions(31109)] = 11;
      messageInstance[WindowQueue.ExitOptions(31118)] = 12;
      // Argument 31129 is passed again further down, with value 140. If equal arguments give equal
      // strings, that later write wins and this key ends at 140, so 13 does not remain as a value
      // in the map.
      messageInstance[WindowQueue.ExitOptions(31129)] = 13;
      messageInstance[WindowQueue.ExitOptions(31142)] = 14;
      messageInstance[WindowQueue.ExitOptions(31155)] = 15;
      messageInstance[WindowQueue.ExitOptions(31166)] = 16;
      messageInstance[WindowQueue.ExitOptions(31175)] = 17;
      messageInstance[WindowQueue.ExitOptions(31182)] = 18;
      messageInstance[WindowQueue.ExitOptions(31189)] = 19;
      messageInstance[WindowQueue.ExitOptions(31200)] = 20;
      messageInstance[WindowQueue.ExitOptions(31209)] = 21;
      messageInstance[WindowQueue.ExitOptions(31218)] = 22;
      messageInstance[WindowQueue.ExitOptions(31225)] = 23;
      messageInstance[WindowQueue.ExitOptions(31236)] = 24;
      messageInstance[WindowQueue.ExitOptions(31247)] = 25;
      messageInstance[WindowQueue.ExitOptions(31256)] = 26;
      messageInstance[WindowQueue.ExitOptions(31267)] = 27;
      messageInstance[WindowQueue.ExitOptions(31286)] = 28;
      messageInstance[WindowQueue.ExitOptions(31295)] = 29;
      messageInstance[WindowQueue.ExitOptions(31306)] = 30;
      messageInstance[WindowQueue.ExitOptions(31321)] = 31;
      messageInstance[WindowQueue.ExitOptions(31338)] = 32;
      messageInstance[WindowQueue.ExitOptions(31343)] = 33;
      messageInstance[WindowQueue.ExitOptions(31346)] = 34;
      messageInstance[WindowQueue.ExitOptions(31349)] = 35;
      messageInstance[WindowQueue.ExitOptions(31352)] = 36;
      messageInstance[WindowQueue.ExitOptions(31355)] = 37;
      messageInstance[WindowQueue.ExitOptions(31358)] = 38;
      messageInstance[WindowQueue.ExitOptions(31361)] = 39;
      messageInstance[WindowQueue.ExitOptions(166)] = 40;
      messageInstance[WindowQueue.ExitOptions(31364)] = 41;
      messageInstance[WindowQueue.ExitOptions(31367)] = 42;
      messageInstance[WindowQueue.ExitOptions(31370)] = 43;
      messageInstance[WindowQueue.ExitOptions(31373)] = 44;
      messageInstance[WindowQueue.ExitOptions(31376)] = 45;
      messageInstance[WindowQueue.ExitOptions(31379)] = 46;
      messageInstance[WindowQueue.ExitOptions(31382)] = 47;
      messageInstance[WindowQueue.ExitOptions(31385)] = 48;
      messageInstance[WindowQueue.ExitOptions(31388)] = 49;
      messageInstance[WindowQueue.ExitOptions(31391)] = 50;
      messageInstance[WindowQueue.ExitOptions(31394)] = 51;
      messageInstance[WindowQueue.ExitOptions(31397)] = 52;
      messageInstance[WindowQueue.ExitOptions(31400)] = 53;
      messageInstance[WindowQueue.ExitOptions(163)] = 54;
      messageInstance[WindowQueue.ExitOptions(31403)] = 55;
      messageInstance[WindowQueue.ExitOptions(31406)] = 56;
      messageInstance[WindowQueue.ExitOptions(31409)] = 57;
      messageInstance[WindowQueue.ExitOptions(31412)] = 58;
      messageInstance[WindowQueue.ExitOptions(31415)] = 59;
      messageInstance[WindowQueue.ExitOptions(31438)] = 60;
      messageInstance[WindowQueue.ExitOptions(31457)] = 61;
      messageInstance[WindowQueue.ExitOptions(31482)] = 62;
      messageInstance[WindowQueue.ExitOptions(31505)] = 63;
      messageInstance[WindowQueue.ExitOptions(32229)] = 64;
      messageInstance[WindowQueue.ExitOptions(31545)] = 65;
      messageInstance[WindowQueue.ExitOptions(31548)] = 66;
      messageInstance[WindowQueue.ExitOptions(31551)] = 67;
      messageInstance[WindowQueue.ExitOptions(31554)] = 68;
      messageInstance[WindowQueue.ExitOptions(31557)] = 69;
      messageInstance[WindowQueue.ExitOptions(31560)] = 70;
      messageInstance[WindowQueue.ExitOptions(31563)] = 71;
      messageInstance[WindowQueue.ExitOptions(31566)] = 72;
      messageInstance[WindowQueue.ExitOptions(31569)] = 73;
      messageInstance[WindowQueue.ExitOptions(31572)] = 74;
      messageInstance[WindowQueue.ExitOptions(31575)] = 75;
      messageInstance[WindowQueue.ExitOptions(31578)] = 76;
      messageInstance[WindowQueue.ExitOptions(31581)] = 77;
      messageInstance[WindowQueue.ExitOptions(31584)] = 78;
      messageInstance[WindowQueue.ExitOptions(31587)] = 79;
      messageInstance[WindowQueue.ExitOptions(31590)] = 80;
      messageInstance[WindowQueue.ExitOptions(31593)] = 81;
      messageInstance[WindowQueue.ExitOptions(31596)] = 82;
      messageInstance[WindowQueue.ExitOptions(31599)] = 83;
      messageInstance[WindowQueue.ExitOptions(31602)] = 84;
      messageInstance[WindowQueue.ExitOptions(31605)] = 85;
      messageInstance[WindowQueue.ExitOptions(31608)] = 86;
      messageInstance[WindowQueue.ExitOptions(31611)] = 87;
      messageInstance[WindowQueue.ExitOptions(31614)] = 88;
      messageInstance[WindowQueue.ExitOptions(31617)] = 89;
      messageInstance[WindowQueue.ExitOptions(31620)] = 90;
      messageInstance[WindowQueue.ExitOptions(31623)] = 91;
      messageInstance[WindowQueue.ExitOptions(31642)] = 92;
      messageInstance[WindowQueue.ExitOptions(31649)] = 93;
      messageInstance[WindowQueue.ExitOptions(31670)] = 94;
      // First of seven assignments using argument 32041. Traced in order, the key takes 95, then
      // 97, 109, 111, 112, 117 and finally 125. If equal arguments give equal strings, only 125
      // survives and the six earlier values are absent from the finished map.
      messageInstance[WindowQueue.ExitOptions(32041)] = 95;
      messageInstance[WindowQueue.ExitOptions(38015)] = 96;
      // Second write for argument 32041, replacing 95 with 97.
      messageInstance[WindowQueue.ExitOptions(32041)] = 97;
      messageInstance[WindowQueue.ExitOptions(32054)] = 98;
      messageInstance[WindowQueue.ExitOptions(31762)] = 99;
      messageInstance[WindowQueue.ExitOptions(32083)] = 100;
      messageInstance[WindowQueue.ExitOptions(32164)] = 101;
      messageInstance[WindowQueue.ExitOptions(31961)] = 102;
      messageInstance[WindowQueue.ExitOptions(31974)] = 103;
      messageInstance[WindowQueue.ExitOptions(32251)] = 104;
      messageInstance[WindowQueue.ExitOptions(32181)] = 105;
      messageInstance[WindowQueue.ExitOptions(33275)] = 106;
      messageInstance[WindowQueue.ExitOptions(31882)] = 107;
      messageInstance[WindowQueue.ExitOptions(32483)] = 108;
      messageInstance[WindowQueue.ExitOptions(32041)] = 109;
      messageInstance[WindowQueue.ExitOptions(33388)] = 110;
      messageInstance[WindowQueue.ExitOptions(32041)] = 111;
      // Two writes in a row to the same key: the 111 set by the previous statement is replaced at
      // once by 112.
      messageInstance[WindowQueue.ExitOptions(32041)] = 112;
      messageInstance[WindowQueue.ExitOptions(31526)] = 113;
      messageInstance[WindowQueue.ExitOptions(31031)] = 114;
      messageInstance[WindowQueue.ExitOptions(31830)] = 115;
      messageInstance[WindowQueue.ExitOptions(32108)] = 116;
      // Sixth write for argument 32041, moving its value from 112 to 117. One more write follows.
      messageInstance[WindowQueue.ExitOptions(32041)] = 117;
      messageInstance[WindowQueue.ExitOptions(31948)] = 118;
      messageInstance[WindowQueue.ExitOptions(32416)] = 119;
      messageInstance[WindowQueue.ExitOptions(32272)] = 120;
      messageInstance[WindowQueue.ExitOptions(32636)] = 121;
      messageInstance[WindowQueue.ExitOptions(33740)] = 122;
      messageInstance[WindowQueue.ExitOptions(31909)] = 123;
      messageInstance[WindowQueue.ExitOptions(32561)] = 124;
      // Last write for argument 32041, so 125 is the value this key keeps. Removing this statement
      // would leave the key at 117, and removing all seven would leave the key out of the map
      // entirely.
      messageInstance[WindowQueue.ExitOptions(32041)] = 125;
      messageInstance[WindowQueue.ExitOptions(33853)] = 126;
      messageInstance[WindowQueue.ExitOptions(33369)] = 127;
      messageInstance[WindowQueue.ExitOptions(31691)] = 128;
      messageInstance[WindowQueue.ExitOptions(31712)] = 129;
      messageInstance[WindowQueue.ExitOptions(31721)] = 130;
      messageInstance[WindowQueue.ExitOptions(31790)] = 131;
      messageInstance[WindowQueue.ExitOptions(31755)] = 132;
      messageInstance[WindowQueue.ExitOptions(32741)] = 133;
      messageInstance[WindowQueue.ExitOptions(31775)] = 134;
      messageInstance[WindowQueue.ExitOptions(32326)] = 135;
      messageInstance[WindowQueue.ExitOptions(32917)] = 136;
      messageInstance[WindowQueue.ExitOptions(32434)] = 137;
      messageInstance[WindowQueue.ExitOptions(31855)] = 138;
      messageInstance[WindowQueue.ExitOptions(32610)] = 139;
      // Second use of argument 31129, overwriting the 13 set near the top with 140. Deleting this
      // statement would return that key to 13. Moving it above the first use would make 13 the
      // final value.
      messageInstance[WindowQueue.ExitOptions(31129)] = 140;
      messageInstance[WindowQueue.ExitOptions(32834)] = 141;
      messageInstance[WindowQueue.ExitOptions(32283)] = 142;
      messageInstance[WindowQueue.ExitOptions(32760)] = 143;
      messageInstance[WindowQueue.ExitOptions(32677)] = 144;
      messageInstance[WindowQueue.ExitOptions(32811)] = 145;
      messageInstance[WindowQueue.ExitOptions(32890)] = 146;
      messageInstance[WindowQueue.ExitOptions(32240)] = 147;
      messageInstance[WindowQueue.ExitOptions(32631)] = 148;
      messageInstance[WindowQueue.ExitOptions(32022)] = 149;
      messageInstance[WindowQueue.ExitOptions(31993)] = 150;
      messageInstance[WindowQueue.ExitOptions(32352)] = 151;
      messageInstance[WindowQueue.ExitOptions(32587)] = 152;
      messageInstance[WindowQueue.ExitOptions(32488)] = 153;
      messageInstance[WindowQueue.ExitOptions(32135)] = 154;
      messageInstance[WindowQueue.ExitOptions(32707)] = 155;
      messageInstance[WindowQueue.ExitOptions(32662)] = 156;
      messageInstance[WindowQueue.ExitOptions(32784)] = 157;
      messageInstance[WindowQueue.ExitOptions(32204)] = 158;
      messageInstance[WindowQueue.ExitOptions(32991)] = 159;
      messageInstance[WindowQueue.ExitOptions(32936)] = 160;
      messageInstance[WindowQueue.ExitOptions(32949)] = 161;
      messageInstance[WindowQueue.ExitOptions(33015)] = 162;
      messageInstance[WindowQueue.ExitOptions(32972)] = 163;
      messageInstance[WindowQueue.ExitOptions(33004)] = 164;
      messageInstance[WindowQueue.ExitOptions(32429)] = 165;
      messageInstance[WindowQueue.ExitOptions(33028)] = 166;
      messageInstance[WindowQueue.ExitOptions(33100)] = 167;
      messageInstance[WindowQueue.ExitOptions(33045)] = 168;
      messageInstance[WindowQueue.ExitOptions(33058)] = 169;
      messageInstance[WindowQueue.ExitOptions(33081)] = 170;
      messageInstance[WindowQueue.ExitOptions(33168)] = 171;
      messageInstance[WindowQueue.ExitOptions(33113)] = 172;
      messageInstance[WindowQueue.ExitOptions(33126)] = 173;
      messageInstance[WindowQueue.ExitOptions(33149)] = 174;
      messageInstance[WindowQueue.ExitOptions(32655)] = 175;
      messageInstance[WindowQueue.ExitOptions(33181)] = 176;
      messageInstance[WindowQueue.ExitOptions(33249)] = 177;
      messageInstance[WindowQueue.ExitOptions(33194)] = 178;
      messageInstance[WindowQueue.ExitOptions(33207)] = 179;
      messageInstance[WindowQueue.ExitOptions(33262)] = 180;
      messageInstance[WindowQueue.ExitOptions(33230)] = 181;
      messageInstance[WindowQueue.ExitOptions(32873)] = 182;
      messageInstance[WindowQueue.ExitOptions(32470)] = 183;
      messageInstance[WindowQueue.ExitOptions(33343)] = 184;
      messageInstance[WindowQueue.ExitOptions(33288)] = 185;
      messageInstance[WindowQueue.ExitOptions(33301)] = 186;
      messageInstance[WindowQueue.ExitOptions(33324)] = 187;
      messageInstance[WindowQueue.ExitOptions(33356)] = 188;
      messageInstance[WindowQueue.ExitOptions(32696)] = 189;
      messageInstance[WindowQueue.ExitOptions(32566)] = 190;
      messageInstance[WindowQueue.ExitOptions(33456)] = 191;
      messageInstance[WindowQueue.ExitOptions(33401)] = 192;
      messageInstance[WindowQueue.ExitOptions(33414)] = 193;
      messageInstance[WindowQueue.ExitOptions(33480)] = 194;
      messageInstance[WindowQueue.ExitOptions(33437)] = 195;
      messageInstance[WindowQueue.ExitOptions(33469)] = 196;
      messageInstance[WindowQueue.ExitOptions(32513)] = 197;
      messageInstance[WindowQueue.ExitOptions(33493)] = 198;
      messageInstance[WindowQueue.ExitOptions(33565)] = 199;
      messageInstance[WindowQueue.ExitOptions(33510)] = 200;
      messageInstance[WindowQueue.ExitOptions(33523)] = 201;
      messageInstance[WindowQueue.ExitOptions(33546)] = 202;
      messageInstance[WindowQueue.ExitOptions(33633)] = 203;
      messageInstance[WindowQueue.ExitOptions(33578)] = 204;
      messageInstance[WindowQueue.ExitOptions(33591)] = 205;
      messageInstance[WindowQueue.ExitOptions(33614)] = 206;
      messageInstance[WindowQueue.ExitOptions(32866)] = 207;
      messageInstance[WindowQueue.ExitOptions(33646)] = 208;
      messageInstance[WindowQueue.ExitOptions(33714)] = 209;
      messageInstance[WindowQueue.ExitOptions(33659)] = 210;
      messageInstance[WindowQueue.ExitOptions(33672)] = 211;
      messageInstance[WindowQueue.ExitOptions(33727)] = 212;
      messageInstance[WindowQueue.ExitOptions(33695)] = 213;
      messageInstance[WindowQueue.ExitOptions(32728)] = 214;
      messageInstance[WindowQueue.ExitOptions(32548)] = 215;
      messageInstance[WindowQueue.ExitOptions(33808)] = 216;
      messageInstance[WindowQueue.ExitOptions(33753)] = 217;
      messageInstance[WindowQueue.ExitOptions(33766)] = 218;
      messageInstance[WindowQueue.ExitOptions(33789)] = 219;
      messageInstance[WindowQueue.ExitOptions(33821)] = 220;
      messageInstance[WindowQueue.ExitOptions(32773)] = 221;
      // Final statement, with the highest value, 222. Values run from 0 to 222 over 223
      // statements. With argument 32041 used seven times and 31129 twice, the map holds 216
      // entries when distinct arguments give distinct strings: 223 minus 6 minus 1. The values 13,
      // 95, 97, 109, 111, 112 and 117 are then not present. Reading a key that was not added
      // through the indexer throws KeyNotFoundException, while TryGetValue returns false instead.
      messageInstance[WindowQueue.ExitOptions(33834)] = 222;
    }
  }
}
