/*
 * Builds a lookup table that maps each string produced by MethodInvoker.ExtractTreeNode to a small
 * integer, and stores it in the static ActionInvoker.childCancel field. The single method creates
 * a fresh Dictionary<string, int> and fills it with a fixed sequence of indexer assignments. The
 * values climb from 0 to 222 in the order the statements appear. Each key comes from one
 * ExtractTreeNode call with an integer argument, so the table's contents depend on what that
 * method returns for each argument. Because indexer assignment overwrites, a key that is assigned
 * more than once ends with the value from its last assignment.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ActionInvoker : ReferenceHelper
  {
    /// <summary>
    /// Takes no input and returns nothing; its whole effect is replacing the shared childCancel
    /// table. Calling it again discards the previous dictionary and rebuilds it from scratch.
    /// Entries that other code added to the old instance are not carried over. Code that kept a
    /// reference to the old instance keeps seeing that instance, unchanged. The method is private
    /// and static, so only code inside ActionInvoker can call it.
    /// </summary>
    private static void QuoteResource()
    {
      // The new dictionary is stored in the field before any entry is added. Anything that reads
      // childCancel while this method is still running therefore sees a table holding only the
      // entries assigned so far. No comparer is passed, so keys match by the default ordinal,
      // case-sensitive string equality. A lookup must supply exactly the characters
      // ExtractTreeNode returned; otherwise TryGetValue returns false and the indexer getter
      // throws KeyNotFoundException.
      ActionInvoker.childCancel = new Dictionary<string, int>();
      // Each statement asks ExtractTreeNode for a string and stores the statement's position in
      // the sequence as its value, starting here at 0. The indexer setter is used rather than Add,
      // so an existing key is overwritten instead of raising ArgumentException. A null string from
      // ExtractTreeNode would still throw ArgumentNullException. That would leave the table partly
      // filled, with every later statement skipped.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30922)] = 0;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30933)] = 1;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30946)] = 2;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30963)] = 3;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30984)] = 4;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(30997)] = 5;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31012)] = 6;
      // The integer arguments are not sorted, and this one breaks the rising run of its
      // neighbours. The value stored depends only on the statement's place in the sequence, never
      // on the argument. Reordering the statements therefore changes the numbers that lookups
      // return, even though the same keys are present.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31807)] = 7;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31052)] = 8;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31071)] = 9;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31092)] = 10;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31109)] = 11;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31118)] = 12;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31129)] = 13;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31142)] = 14;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31155)] = 15;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31166)] = 16;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31175)] = 17;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31182)] = 18;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31189)] = 19;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31200)] = 20;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31209)] = 21;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31218)] = 22;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31225)] = 23;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31236)] = 24;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31247)] = 25;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31256)] = 26;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31267)] = 27;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31286)] = 28;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31295)] = 29;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31306)] = 30;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31321)] = 31;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31338)] = 32;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31343)] = 33;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31346)] = 34;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31349)] = 35;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31352)] = 36;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31355)] = 37;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31358)] = 38;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31361)] = 39;
      // An argument far below its neighbours does not change how the entry is handled. It still
      // receives the next value in the sequence, 40 here, like any other key.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(166)] = 40;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31364)] = 41;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31367)] = 42;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31370)] = 43;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31373)] = 44;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31376)] = 45;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31379)] = 46;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31382)] = 47;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31385)] = 48;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31388)] = 49;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31391)] = 50;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31394)] = 51;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31397)] = 52;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31400)] = 53;
      // Same as the small argument above: this key gets 54 purely from its position, one more than
      // the statement before it.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(163)] = 54;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31403)] = 55;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31406)] = 56;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31409)] = 57;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31412)] = 58;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31415)] = 59;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31438)] = 60;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31457)] = 61;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31482)] = 62;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31505)] = 63;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32229)] = 64;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31545)] = 65;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31548)] = 66;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31551)] = 67;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31554)] = 68;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31557)] = 69;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31560)] = 70;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31563)] = 71;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31566)] = 72;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31569)] = 73;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31572)] = 74;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31575)] = 75;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31578)] = 76;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31581)] = 77;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31584)] = 78;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31587)] = 79;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31590)] = 80;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31593)] = 81;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31596)] = 82;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31599)] = 83;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31602)] = 84;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31605)] = 85;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31608)] = 86;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31611)] = 87;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31614)] = 88;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31617)] = 89;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31620)] = 90;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31623)] = 91;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31642)] = 92;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31649)] = 93;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31670)] = 94;
      // This is the first of several statements that pass the argument 32041. Its value, 95,
      // survives only if the later calls with that argument return a different string from this
      // one.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 95;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(38015)] = 96;
      // The argument 32041 was already passed for value 95 two statements earlier. If
      // ExtractTreeNode returns an equal string for the same argument, this assignment replaces 95
      // with 97 rather than adding a second entry. The same argument appears again for 109, 111,
      // 112, 117 and 125. Traced through those overwrites, the key ends up holding 125, and the
      // dictionary holds fewer entries than the 223 statements.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 97;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32054)] = 98;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31762)] = 99;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32083)] = 100;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32164)] = 101;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31961)] = 102;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31974)] = 103;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32251)] = 104;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32181)] = 105;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33275)] = 106;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31882)] = 107;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32483)] = 108;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 109;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33388)] = 110;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 111;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 112;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31526)] = 113;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31031)] = 114;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31830)] = 115;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32108)] = 116;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 117;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31948)] = 118;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32416)] = 119;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32272)] = 120;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32636)] = 121;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33740)] = 122;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31909)] = 123;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32561)] = 124;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32041)] = 125;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33853)] = 126;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33369)] = 127;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31691)] = 128;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31712)] = 129;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31721)] = 130;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31790)] = 131;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31755)] = 132;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32741)] = 133;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31775)] = 134;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32326)] = 135;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32917)] = 136;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32434)] = 137;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31855)] = 138;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32610)] = 139;
      // The argument 31129 was also used for value 13. If both calls yield an equal string, this
      // assignment overwrites that entry, so the key maps to 140. In that case no key returns the
      // value 13 any more.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31129)] = 140;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32834)] = 141;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32283)] = 142;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32760)] = 143;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32677)] = 144;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32811)] = 145;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32890)] = 146;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32240)] = 147;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32631)] = 148;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32022)] = 149;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(31993)] = 150;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32352)] = 151;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32587)] = 152;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32488)] = 153;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32135)] = 154;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32707)] = 155;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32662)] = 156;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32784)] = 157;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32204)] = 158;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32991)] = 159;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32936)] = 160;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32949)] = 161;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33015)] = 162;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32972)] = 163;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33004)] = 164;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32429)] = 165;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33028)] = 166;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33100)] = 167;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33045)] = 168;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33058)] = 169;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33081)] = 170;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33168)] = 171;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33113)] = 172;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33126)] = 173;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33149)] = 174;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32655)] = 175;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33181)] = 176;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33249)] = 177;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33194)] = 178;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33207)] = 179;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33262)] = 180;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33230)] = 181;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32873)] = 182;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32470)] = 183;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33343)] = 184;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33288)] = 185;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33301)] = 186;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33324)] = 187;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33356)] = 188;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32696)] = 189;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32566)] = 190;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33456)] = 191;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33401)] = 192;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33414)] = 193;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33480)] = 194;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33437)] = 195;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33469)] = 196;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32513)] = 197;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33493)] = 198;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33565)] = 199;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33510)] = 200;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33523)] = 201;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33546)] = 202;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33633)] = 203;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33578)] = 204;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33591)] = 205;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33614)] = 206;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32866)] = 207;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33646)] = 208;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33714)] = 209;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33659)] = 210;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33672)] = 211;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33727)] = 212;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33695)] = 213;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32728)] = 214;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32548)] = 215;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33808)] = 216;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33753)] = 217;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33766)] = 218;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33789)] = 219;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33821)] = 220;
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(32773)] = 221;
      // This last assignment gives the highest value, 222, so every value in the table lies
      // between 0 and 222. If repeated arguments yield equal keys, values such as 13 and 95 are
      // overwritten and absent, and the stored values do not form a gap-free run. A new entry
      // appended after this one with value 223 leaves every existing value unchanged. Inserting
      // one in the middle shifts the position-based numbering, so every later statement's value
      // would have to be renumbered to match.
      ActionInvoker.childCancel[MethodInvoker.ExtractTreeNode(33834)] = 222;
    }
  }
}
