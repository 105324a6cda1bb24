/*
 * Builds a static lookup from the strings that DeviceHelper.DisconnectOutline returns for fixed
 * integer arguments to small integer numbers, from 0 through 222 in statement order.
 * ConnectBuilder takes no input and returns nothing; its result is reachable only through the
 * static keywordsSet field it writes. Each call starts from a new dictionary, so the table
 * reflects only the most recent call. Entries are written through the indexer, so a repeated key
 * replaces its earlier value instead of failing.
 */
using System.Collections.Generic;

namespace SeldaZo
{
 internal partial class QueueSite:ActivatorCollection
 {
  /// <summary>
  /// Private and static: it can be reached only from QueueSite code and needs no instance. Each
  /// call makes 223 calls to DisconnectOutline and one dictionary write per call.
  /// </summary>
  private static void ConnectBuilder()
  {
   // Assigning a fresh Dictionary discards whatever keywordsSet held before, so entries never pile
   // up across calls, while code still holding the old dictionary keeps its old contents. The
   // field is set before the first insert, so the dictionary it points to grows entry by entry
   // while this method runs. No comparer is passed, so keys match by ordinal, case-sensitive
   // string equality.
   keywordsSet = new Dictionary<string, int>();
   // Numbers follow statement order, starting at 0 and rising by one per line up to 222, so a
   // value reflects the line's position and not the size of its argument. The indexer setter adds
   // a missing key and overwrites an existing one, whereas Add would throw on a repeat. A null
   // string from DisconnectOutline would make the setter throw ArgumentNullException and stop the
   // build partway, leaving keywordsSet partly filled.
   keywordsSet[DeviceHelper.DisconnectOutline(31891)] = 0;
   keywordsSet[DeviceHelper.DisconnectOutline(31902)] = 1;
   keywordsSet[DeviceHelper.DisconnectOutline(31915)] = 2;
   keywordsSet[DeviceHelper.DisconnectOutline(31932)] = 3;
   keywordsSet[DeviceHelper.DisconnectOutline(31953)] = 4;
   keywordsSet[DeviceHelper.DisconnectOutline(31966)] = 5;
   keywordsSet[DeviceHelper.DisconnectOutline(31981)] = 6;
   // The argument jumps to 32770 for value 7 and drops back to 32021 for value 8, so arguments are
   // neither sorted nor tied to the values. Values are literals, so moving a line keeps its
   // number, except where a key repeats: then the last write in source order wins.
   keywordsSet[DeviceHelper.DisconnectOutline(32770)] = 7;
   keywordsSet[DeviceHelper.DisconnectOutline(32021)] = 8;
   keywordsSet[DeviceHelper.DisconnectOutline(32040)] = 9;
   keywordsSet[DeviceHelper.DisconnectOutline(32061)] = 10;
   keywordsSet[DeviceHelper.DisconnectOutline(32078)] = 11;
   keywordsSet[DeviceHelper.DisconnectOutline(32087)] = 12;
   // Argument 32098 appears again further down with value 140. If DisconnectOutline yields the
   // same string both times, that later write replaces 13, so the key ends up mapped to 140 and no
   // key keeps 13.
   keywordsSet[DeviceHelper.DisconnectOutline(32098)] = 13;
   keywordsSet[DeviceHelper.DisconnectOutline(32111)] = 14;
   keywordsSet[DeviceHelper.DisconnectOutline(32124)] = 15;
   keywordsSet[DeviceHelper.DisconnectOutline(32135)] = 16;
   keywordsSet[DeviceHelper.DisconnectOutline(32144)] = 17;
   keywordsSet[DeviceHelper.DisconnectOutline(32151)] = 18;
   keywordsSet[DeviceHelper.DisconnectOutline(32158)] = 19;
   keywordsSet[DeviceHelper.DisconnectOutline(32169)] = 20;
   keywordsSet[DeviceHelper.DisconnectOutline(32178)] = 21;
   keywordsSet[DeviceHelper.DisconnectOutline(32187)] = 22;
   keywordsSet[DeviceHelper.DisconnectOutline(32194)] = 23;
   keywordsSet[DeviceHelper.DisconnectOutline(32205)] = 24;
   keywordsSet[DeviceHelper.DisconnectOutline(32216)] = 25;
   keywordsSet[DeviceHelper.DisconnectOutline(32225)] = 26;
   keywordsSet[DeviceHelper.DisconnectOutline(32236)] = 27;
   keywordsSet[DeviceHelper.DisconnectOutline(32255)] = 28;
   keywordsSet[DeviceHelper.DisconnectOutline(32264)] = 29;
   keywordsSet[DeviceHelper.DisconnectOutline(32275)] = 30;
   keywordsSet[DeviceHelper.DisconnectOutline(32290)] = 31;
   keywordsSet[DeviceHelper.DisconnectOutline(32307)] = 32;
   keywordsSet[DeviceHelper.DisconnectOutline(32312)] = 33;
   keywordsSet[DeviceHelper.DisconnectOutline(32315)] = 34;
   keywordsSet[DeviceHelper.DisconnectOutline(32318)] = 35;
   keywordsSet[DeviceHelper.DisconnectOutline(32321)] = 36;
   keywordsSet[DeviceHelper.DisconnectOutline(32324)] = 37;
   keywordsSet[DeviceHelper.DisconnectOutline(32327)] = 38;
   keywordsSet[DeviceHelper.DisconnectOutline(32330)] = 39;
   // Small arguments such as 166 here and 163 for value 54 sit among arguments in the 32000s. The
   // value given still follows the line's position, here 40, not the argument.
   keywordsSet[DeviceHelper.DisconnectOutline(166)] = 40;
   keywordsSet[DeviceHelper.DisconnectOutline(32333)] = 41;
   keywordsSet[DeviceHelper.DisconnectOutline(32336)] = 42;
   keywordsSet[DeviceHelper.DisconnectOutline(32339)] = 43;
   keywordsSet[DeviceHelper.DisconnectOutline(32342)] = 44;
   keywordsSet[DeviceHelper.DisconnectOutline(32345)] = 45;
   keywordsSet[DeviceHelper.DisconnectOutline(32348)] = 46;
   keywordsSet[DeviceHelper.DisconnectOutline(32351)] = 47;
   keywordsSet[DeviceHelper.DisconnectOutline(32354)] = 48;
   keywordsSet[DeviceHelper.DisconnectOutline(32357)] = 49;
   keywordsSet[DeviceHelper.DisconnectOutline(32360)] = 50;
   keywordsSet[DeviceHelper.DisconnectOutline(32363)] = 51;
   keywordsSet[DeviceHelper.DisconnectOutline(32366)] = 52;
   keywordsSet[DeviceHelper.DisconnectOutline(32369)] = 53;
   keywordsSet[DeviceHelper.DisconnectOutline(163)] = 54;
   keywordsSet[DeviceHelper.DisconnectOutline(32372)] = 55;
   keywordsSet[DeviceHelper.DisconnectOutline(32375)] = 56;
   keywordsSet[DeviceHelper.DisconnectOutline(32378)] = 57;
   keywordsSet[DeviceHelper.DisconnectOutline(32381)] = 58;
   keywordsSet[DeviceHelper.DisconnectOutline(32384)] = 59;
   keywordsSet[DeviceHelper.DisconnectOutline(32407)] = 60;
   keywordsSet[DeviceHelper.DisconnectOutline(32426)] = 61;
   keywordsSet[DeviceHelper.DisconnectOutline(32451)] = 62;
   keywordsSet[DeviceHelper.DisconnectOutline(32474)] = 63;
   keywordsSet[DeviceHelper.DisconnectOutline(33192)] = 64;
   keywordsSet[DeviceHelper.DisconnectOutline(32514)] = 65;
   keywordsSet[DeviceHelper.DisconnectOutline(32517)] = 66;
   keywordsSet[DeviceHelper.DisconnectOutline(32520)] = 67;
   keywordsSet[DeviceHelper.DisconnectOutline(30634)] = 68;
   keywordsSet[DeviceHelper.DisconnectOutline(32523)] = 69;
   keywordsSet[DeviceHelper.DisconnectOutline(32526)] = 70;
   keywordsSet[DeviceHelper.DisconnectOutline(31032)] = 71;
   keywordsSet[DeviceHelper.DisconnectOutline(32529)] = 72;
   keywordsSet[DeviceHelper.DisconnectOutline(32532)] = 73;
   keywordsSet[DeviceHelper.DisconnectOutline(32535)] = 74;
   keywordsSet[DeviceHelper.DisconnectOutline(32538)] = 75;
   keywordsSet[DeviceHelper.DisconnectOutline(32541)] = 76;
   keywordsSet[DeviceHelper.DisconnectOutline(32544)] = 77;
   keywordsSet[DeviceHelper.DisconnectOutline(32547)] = 78;
   keywordsSet[DeviceHelper.DisconnectOutline(32550)] = 79;
   keywordsSet[DeviceHelper.DisconnectOutline(32553)] = 80;
   keywordsSet[DeviceHelper.DisconnectOutline(32556)] = 81;
   keywordsSet[DeviceHelper.DisconnectOutline(32559)] = 82;
   keywordsSet[DeviceHelper.DisconnectOutline(32562)] = 83;
   keywordsSet[DeviceHelper.DisconnectOutline(32565)] = 84;
   keywordsSet[DeviceHelper.DisconnectOutline(32568)] = 85;
   keywordsSet[DeviceHelper.DisconnectOutline(32571)] = 86;
   keywordsSet[DeviceHelper.DisconnectOutline(32574)] = 87;
   keywordsSet[DeviceHelper.DisconnectOutline(32577)] = 88;
   keywordsSet[DeviceHelper.DisconnectOutline(32580)] = 89;
   keywordsSet[DeviceHelper.DisconnectOutline(32583)] = 90;
   keywordsSet[DeviceHelper.DisconnectOutline(32586)] = 91;
   keywordsSet[DeviceHelper.DisconnectOutline(32605)] = 92;
   keywordsSet[DeviceHelper.DisconnectOutline(32612)] = 93;
   keywordsSet[DeviceHelper.DisconnectOutline(32633)] = 94;
   // Argument 33004 is used seven times, for values 95, 97, 109, 111, 112, 117 and 125. Given the
   // same string each time, only the last write survives, so that key maps to 125 and none of the
   // earlier six numbers is kept by it. Together with the two uses of 32098, this folds seven of
   // the 223 writes into existing keys.
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 95;
   keywordsSet[DeviceHelper.DisconnectOutline(38978)] = 96;
   // Second write for 33004. Under the same-string assumption, it replaces the 95 set two lines up
   // with 97.
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 97;
   keywordsSet[DeviceHelper.DisconnectOutline(33017)] = 98;
   keywordsSet[DeviceHelper.DisconnectOutline(32725)] = 99;
   keywordsSet[DeviceHelper.DisconnectOutline(33046)] = 100;
   keywordsSet[DeviceHelper.DisconnectOutline(33127)] = 101;
   keywordsSet[DeviceHelper.DisconnectOutline(32924)] = 102;
   keywordsSet[DeviceHelper.DisconnectOutline(32937)] = 103;
   keywordsSet[DeviceHelper.DisconnectOutline(33214)] = 104;
   keywordsSet[DeviceHelper.DisconnectOutline(33144)] = 105;
   keywordsSet[DeviceHelper.DisconnectOutline(34238)] = 106;
   keywordsSet[DeviceHelper.DisconnectOutline(32845)] = 107;
   keywordsSet[DeviceHelper.DisconnectOutline(33446)] = 108;
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 109;
   keywordsSet[DeviceHelper.DisconnectOutline(34351)] = 110;
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 111;
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 112;
   keywordsSet[DeviceHelper.DisconnectOutline(32495)] = 113;
   keywordsSet[DeviceHelper.DisconnectOutline(32000)] = 114;
   keywordsSet[DeviceHelper.DisconnectOutline(32793)] = 115;
   keywordsSet[DeviceHelper.DisconnectOutline(33071)] = 116;
   // Sixth write for 33004: 117 replaces 112 here, and only the write for value 125 below changes
   // it again.
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 117;
   keywordsSet[DeviceHelper.DisconnectOutline(32911)] = 118;
   keywordsSet[DeviceHelper.DisconnectOutline(33379)] = 119;
   keywordsSet[DeviceHelper.DisconnectOutline(33235)] = 120;
   keywordsSet[DeviceHelper.DisconnectOutline(33599)] = 121;
   keywordsSet[DeviceHelper.DisconnectOutline(34703)] = 122;
   keywordsSet[DeviceHelper.DisconnectOutline(32872)] = 123;
   keywordsSet[DeviceHelper.DisconnectOutline(33524)] = 124;
   // Last write for argument 33004, so 125 is the value that key keeps once the method returns, if
   // every call gave the same string.
   keywordsSet[DeviceHelper.DisconnectOutline(33004)] = 125;
   keywordsSet[DeviceHelper.DisconnectOutline(34816)] = 126;
   keywordsSet[DeviceHelper.DisconnectOutline(34332)] = 127;
   keywordsSet[DeviceHelper.DisconnectOutline(32654)] = 128;
   keywordsSet[DeviceHelper.DisconnectOutline(32675)] = 129;
   keywordsSet[DeviceHelper.DisconnectOutline(32684)] = 130;
   keywordsSet[DeviceHelper.DisconnectOutline(32753)] = 131;
   keywordsSet[DeviceHelper.DisconnectOutline(32718)] = 132;
   keywordsSet[DeviceHelper.DisconnectOutline(33704)] = 133;
   keywordsSet[DeviceHelper.DisconnectOutline(32738)] = 134;
   keywordsSet[DeviceHelper.DisconnectOutline(33289)] = 135;
   keywordsSet[DeviceHelper.DisconnectOutline(33880)] = 136;
   keywordsSet[DeviceHelper.DisconnectOutline(33397)] = 137;
   keywordsSet[DeviceHelper.DisconnectOutline(32818)] = 138;
   keywordsSet[DeviceHelper.DisconnectOutline(33573)] = 139;
   // Second use of 32098. When both calls give the same string, 140 replaces the 13 written near
   // the top and is the value that survives.
   keywordsSet[DeviceHelper.DisconnectOutline(32098)] = 140;
   keywordsSet[DeviceHelper.DisconnectOutline(33797)] = 141;
   keywordsSet[DeviceHelper.DisconnectOutline(33246)] = 142;
   keywordsSet[DeviceHelper.DisconnectOutline(33723)] = 143;
   keywordsSet[DeviceHelper.DisconnectOutline(33640)] = 144;
   keywordsSet[DeviceHelper.DisconnectOutline(33774)] = 145;
   keywordsSet[DeviceHelper.DisconnectOutline(33853)] = 146;
   keywordsSet[DeviceHelper.DisconnectOutline(33203)] = 147;
   keywordsSet[DeviceHelper.DisconnectOutline(33594)] = 148;
   keywordsSet[DeviceHelper.DisconnectOutline(32985)] = 149;
   keywordsSet[DeviceHelper.DisconnectOutline(32956)] = 150;
   keywordsSet[DeviceHelper.DisconnectOutline(33315)] = 151;
   keywordsSet[DeviceHelper.DisconnectOutline(33550)] = 152;
   keywordsSet[DeviceHelper.DisconnectOutline(33451)] = 153;
   keywordsSet[DeviceHelper.DisconnectOutline(33098)] = 154;
   keywordsSet[DeviceHelper.DisconnectOutline(33670)] = 155;
   keywordsSet[DeviceHelper.DisconnectOutline(33625)] = 156;
   keywordsSet[DeviceHelper.DisconnectOutline(33747)] = 157;
   keywordsSet[DeviceHelper.DisconnectOutline(33167)] = 158;
   keywordsSet[DeviceHelper.DisconnectOutline(33954)] = 159;
   keywordsSet[DeviceHelper.DisconnectOutline(33899)] = 160;
   keywordsSet[DeviceHelper.DisconnectOutline(33912)] = 161;
   keywordsSet[DeviceHelper.DisconnectOutline(33978)] = 162;
   keywordsSet[DeviceHelper.DisconnectOutline(33935)] = 163;
   keywordsSet[DeviceHelper.DisconnectOutline(33967)] = 164;
   keywordsSet[DeviceHelper.DisconnectOutline(33392)] = 165;
   keywordsSet[DeviceHelper.DisconnectOutline(33991)] = 166;
   keywordsSet[DeviceHelper.DisconnectOutline(34063)] = 167;
   keywordsSet[DeviceHelper.DisconnectOutline(34008)] = 168;
   keywordsSet[DeviceHelper.DisconnectOutline(34021)] = 169;
   keywordsSet[DeviceHelper.DisconnectOutline(34044)] = 170;
   keywordsSet[DeviceHelper.DisconnectOutline(34131)] = 171;
   keywordsSet[DeviceHelper.DisconnectOutline(34076)] = 172;
   keywordsSet[DeviceHelper.DisconnectOutline(34089)] = 173;
   keywordsSet[DeviceHelper.DisconnectOutline(34112)] = 174;
   keywordsSet[DeviceHelper.DisconnectOutline(33618)] = 175;
   keywordsSet[DeviceHelper.DisconnectOutline(34144)] = 176;
   keywordsSet[DeviceHelper.DisconnectOutline(34212)] = 177;
   keywordsSet[DeviceHelper.DisconnectOutline(34157)] = 178;
   keywordsSet[DeviceHelper.DisconnectOutline(34170)] = 179;
   keywordsSet[DeviceHelper.DisconnectOutline(34225)] = 180;
   keywordsSet[DeviceHelper.DisconnectOutline(34193)] = 181;
   keywordsSet[DeviceHelper.DisconnectOutline(33836)] = 182;
   keywordsSet[DeviceHelper.DisconnectOutline(33433)] = 183;
   keywordsSet[DeviceHelper.DisconnectOutline(34306)] = 184;
   keywordsSet[DeviceHelper.DisconnectOutline(34251)] = 185;
   keywordsSet[DeviceHelper.DisconnectOutline(34264)] = 186;
   keywordsSet[DeviceHelper.DisconnectOutline(34287)] = 187;
   keywordsSet[DeviceHelper.DisconnectOutline(34319)] = 188;
   keywordsSet[DeviceHelper.DisconnectOutline(33659)] = 189;
   keywordsSet[DeviceHelper.DisconnectOutline(33529)] = 190;
   keywordsSet[DeviceHelper.DisconnectOutline(34419)] = 191;
   keywordsSet[DeviceHelper.DisconnectOutline(34364)] = 192;
   keywordsSet[DeviceHelper.DisconnectOutline(34377)] = 193;
   keywordsSet[DeviceHelper.DisconnectOutline(34443)] = 194;
   keywordsSet[DeviceHelper.DisconnectOutline(34400)] = 195;
   keywordsSet[DeviceHelper.DisconnectOutline(34432)] = 196;
   keywordsSet[DeviceHelper.DisconnectOutline(33476)] = 197;
   keywordsSet[DeviceHelper.DisconnectOutline(34456)] = 198;
   keywordsSet[DeviceHelper.DisconnectOutline(34528)] = 199;
   keywordsSet[DeviceHelper.DisconnectOutline(34473)] = 200;
   keywordsSet[DeviceHelper.DisconnectOutline(34486)] = 201;
   keywordsSet[DeviceHelper.DisconnectOutline(34509)] = 202;
   keywordsSet[DeviceHelper.DisconnectOutline(34596)] = 203;
   keywordsSet[DeviceHelper.DisconnectOutline(34541)] = 204;
   keywordsSet[DeviceHelper.DisconnectOutline(34554)] = 205;
   keywordsSet[DeviceHelper.DisconnectOutline(34577)] = 206;
   keywordsSet[DeviceHelper.DisconnectOutline(33829)] = 207;
   keywordsSet[DeviceHelper.DisconnectOutline(34609)] = 208;
   keywordsSet[DeviceHelper.DisconnectOutline(34677)] = 209;
   keywordsSet[DeviceHelper.DisconnectOutline(34622)] = 210;
   keywordsSet[DeviceHelper.DisconnectOutline(34635)] = 211;
   keywordsSet[DeviceHelper.DisconnectOutline(34690)] = 212;
   keywordsSet[DeviceHelper.DisconnectOutline(34658)] = 213;
   keywordsSet[DeviceHelper.DisconnectOutline(33691)] = 214;
   keywordsSet[DeviceHelper.DisconnectOutline(33511)] = 215;
   keywordsSet[DeviceHelper.DisconnectOutline(34771)] = 216;
   keywordsSet[DeviceHelper.DisconnectOutline(34716)] = 217;
   keywordsSet[DeviceHelper.DisconnectOutline(34729)] = 218;
   keywordsSet[DeviceHelper.DisconnectOutline(34752)] = 219;
   keywordsSet[DeviceHelper.DisconnectOutline(34784)] = 220;
   keywordsSet[DeviceHelper.DisconnectOutline(33736)] = 221;
   // Value 222 is the largest, so the numbers lie in 0 through 222 across 223 writes. The
   // dictionary holds at most 223 keys, and fewer whenever two arguments produce equal strings,
   // since each such collision keeps only the later number.
   keywordsSet[DeviceHelper.DisconnectOutline(34797)] = 222;
  }
 }
}
