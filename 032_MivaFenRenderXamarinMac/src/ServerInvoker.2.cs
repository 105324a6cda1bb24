/*
 * Builds two static lookup tables, each mapping strings returned by PathSite.ClearVector to small
 * integer codes, and gives new instances fixed starting values for two inherited or partially
 * declared members. DisableWindow fills wrapperLength and ClearGroup fills cancelSet. Both methods
 * pass the same 223 ClearVector arguments in the same order and assign the codes 0 through 222 in
 * statement order, so the two tables end up with the same contents. Each method replaces its field
 * with a new dictionary before filling it, so calling it again rebuilds the table from scratch. A
 * lookup against either field reflects these entries only after the matching method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ServerInvoker : AddinCollection
  {
    /// <summary>
    /// The implicit call to the AddinCollection parameterless constructor runs before this body.
    /// Any code in that base constructor sees nextFont and OrderPackage before they are set to 2048
    /// and 256, holding whatever values they had before this body.
    /// </summary>
    internal ServerInvoker()
    {
      // Sets the starting value 2048 for each new instance. Because it is assigned here and not in
      // a static initializer, every ServerInvoker created through this constructor gets its own
      // value, and changes made by one instance never reach another.
      this.nextFont = 2048;
      // Set after nextFont. Neither assignment reads the other, so swapping the two lines changes
      // nothing observable within this constructor.
      this.OrderPackage = 256;
    }

    /// <summary>
    /// Fills the shared static wrapperLength table. Every key is the string ClearVector returns for
    /// one integer argument, and every value is that statement's position in the list, starting at
    /// 0. Because the field is static, the table is shared by all instances, and a rebuild is seen
    /// by everyone reading the field. The method takes no arguments and returns nothing; its only
    /// effect is the field assignment and the writes that follow.
    /// </summary>
    private static void DisableWindow()
    {
      // A new dictionary is assigned before any entry is written, so entries left over from an
      // earlier call are discarded rather than merged. With the default string comparer, keys are
      // matched ordinally and case-sensitively, so two strings that differ only in letter case
      // become separate entries.
      ServerInvoker.wrapperLength = new Dictionary<string, int>();
      // Each line uses the indexer setter rather than Add. A key that is already present has its
      // value replaced without an exception, while Add would throw. A null string from ClearVector
      // would make the indexer throw ArgumentNullException, which stops the method and leaves the
      // table holding only the entries written so far. Example: once this line has run, looking up
      // the string for 30922 yields 0.
      ServerInvoker.wrapperLength[PathSite.ClearVector(30922)] = 0;
      ServerInvoker.wrapperLength[PathSite.ClearVector(30933)] = 1;
      ServerInvoker.wrapperLength[PathSite.ClearVector(30946)] = 2;
      ServerInvoker.wrapperLength[PathSite.ClearVector(30963)] = 3;
      ServerInvoker.wrapperLength[PathSite.ClearVector(30984)] = 4;
      ServerInvoker.wrapperLength[PathSite.ClearVector(30997)] = 5;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31012)] = 6;
      // The argument sequence is not strictly ascending, here 31807 sits between 31012 and 31052,
      // but this has no effect. The stored value depends only on the statement's position in the
      // list, not on the size of the argument.
      ServerInvoker.wrapperLength[PathSite.ClearVector(31807)] = 7;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31052)] = 8;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31071)] = 9;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31092)] = 10;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31109)] = 11;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31118)] = 12;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31129)] = 13;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31142)] = 14;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31155)] = 15;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31166)] = 16;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31175)] = 17;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31182)] = 18;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31189)] = 19;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31200)] = 20;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31209)] = 21;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31218)] = 22;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31225)] = 23;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31236)] = 24;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31247)] = 25;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31256)] = 26;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31267)] = 27;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31286)] = 28;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31295)] = 29;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31306)] = 30;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31321)] = 31;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31338)] = 32;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31343)] = 33;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31346)] = 34;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31349)] = 35;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31352)] = 36;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31355)] = 37;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31358)] = 38;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31361)] = 39;
      // The arguments 166 here and 163 further down are far below their neighbours. They are
      // handled exactly like the others: one key, one value, taken from the position in the list.
      ServerInvoker.wrapperLength[PathSite.ClearVector(166)] = 40;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31364)] = 41;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31367)] = 42;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31370)] = 43;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31373)] = 44;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31376)] = 45;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31379)] = 46;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31382)] = 47;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31385)] = 48;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31388)] = 49;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31391)] = 50;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31394)] = 51;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31397)] = 52;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31400)] = 53;
      ServerInvoker.wrapperLength[PathSite.ClearVector(163)] = 54;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31403)] = 55;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31406)] = 56;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31409)] = 57;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31412)] = 58;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31415)] = 59;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31438)] = 60;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31457)] = 61;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31482)] = 62;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31505)] = 63;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32229)] = 64;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31545)] = 65;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31548)] = 66;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31551)] = 67;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31554)] = 68;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31557)] = 69;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31560)] = 70;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31563)] = 71;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31566)] = 72;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31569)] = 73;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31572)] = 74;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31575)] = 75;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31578)] = 76;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31581)] = 77;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31584)] = 78;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31587)] = 79;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31590)] = 80;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31593)] = 81;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31596)] = 82;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31599)] = 83;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31602)] = 84;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31605)] = 85;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31608)] = 86;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31611)] = 87;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31614)] = 88;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31617)] = 89;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31620)] = 90;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31623)] = 91;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31642)] = 92;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31649)] = 93;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31670)] = 94;
      // The argument 32041 appears seven times in this method, at the values 95, 97, 109, 111,
      // 112, 117 and 125. If ClearVector returns equal strings for equal arguments, each later
      // write replaces the earlier one, so after the method finishes that key yields 125. The
      // codes 95, 97, 109, 111, 112 and 117 are then not reachable through it.
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 95;
      ServerInvoker.wrapperLength[PathSite.ClearVector(38015)] = 96;
      // Second write for 32041. Tracing the overwrite: after the line above, the key maps to 95;
      // this line changes it to 97, and later lines move it to 109, 111, 112, 117 and finally 125.
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 97;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32054)] = 98;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31762)] = 99;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32083)] = 100;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32164)] = 101;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31961)] = 102;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31974)] = 103;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32251)] = 104;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32181)] = 105;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33275)] = 106;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31882)] = 107;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32483)] = 108;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 109;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33388)] = 110;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 111;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 112;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31526)] = 113;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31031)] = 114;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31830)] = 115;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32108)] = 116;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 117;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31948)] = 118;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32416)] = 119;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32272)] = 120;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32636)] = 121;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33740)] = 122;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31909)] = 123;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32561)] = 124;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32041)] = 125;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33853)] = 126;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33369)] = 127;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31691)] = 128;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31712)] = 129;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31721)] = 130;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31790)] = 131;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31755)] = 132;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32741)] = 133;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31775)] = 134;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32326)] = 135;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32917)] = 136;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32434)] = 137;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31855)] = 138;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32610)] = 139;
      // The argument 31129 was already used at the value 13. Under the same condition on
      // ClearVector, this write replaces 13 with 140, so a lookup for that string yields 140 once
      // the method has finished.
      ServerInvoker.wrapperLength[PathSite.ClearVector(31129)] = 140;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32834)] = 141;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32283)] = 142;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32760)] = 143;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32677)] = 144;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32811)] = 145;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32890)] = 146;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32240)] = 147;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32631)] = 148;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32022)] = 149;
      ServerInvoker.wrapperLength[PathSite.ClearVector(31993)] = 150;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32352)] = 151;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32587)] = 152;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32488)] = 153;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32135)] = 154;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32707)] = 155;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32662)] = 156;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32784)] = 157;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32204)] = 158;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32991)] = 159;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32936)] = 160;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32949)] = 161;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33015)] = 162;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32972)] = 163;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33004)] = 164;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32429)] = 165;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33028)] = 166;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33100)] = 167;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33045)] = 168;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33058)] = 169;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33081)] = 170;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33168)] = 171;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33113)] = 172;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33126)] = 173;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33149)] = 174;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32655)] = 175;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33181)] = 176;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33249)] = 177;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33194)] = 178;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33207)] = 179;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33262)] = 180;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33230)] = 181;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32873)] = 182;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32470)] = 183;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33343)] = 184;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33288)] = 185;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33301)] = 186;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33324)] = 187;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33356)] = 188;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32696)] = 189;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32566)] = 190;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33456)] = 191;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33401)] = 192;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33414)] = 193;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33480)] = 194;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33437)] = 195;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33469)] = 196;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32513)] = 197;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33493)] = 198;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33565)] = 199;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33510)] = 200;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33523)] = 201;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33546)] = 202;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33633)] = 203;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33578)] = 204;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33591)] = 205;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33614)] = 206;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32866)] = 207;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33646)] = 208;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33714)] = 209;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33659)] = 210;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33672)] = 211;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33727)] = 212;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33695)] = 213;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32728)] = 214;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32548)] = 215;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33808)] = 216;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33753)] = 217;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33766)] = 218;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33789)] = 219;
      ServerInvoker.wrapperLength[PathSite.ClearVector(33821)] = 220;
      ServerInvoker.wrapperLength[PathSite.ClearVector(32773)] = 221;
      // Last entry, with the highest code, 222. Counting the arguments shows 216 distinct values
      // among the 223 statements, because of the six repeats of 32041 and the one repeat of 31129.
      // If ClearVector maps distinct arguments to distinct strings, the finished table holds 216
      // entries; if two distinct arguments produce the same string, the count drops further, and
      // the later value wins.
      ServerInvoker.wrapperLength[PathSite.ClearVector(33834)] = 222;
    }

    /// <summary>
    /// Fills the static cancelSet table using exactly the same argument list and codes as
    /// DisableWindow. The two tables therefore start out identical in content, but they are
    /// separate dictionary objects. A change made to one after it is built does not show up in the
    /// other. Rebuilding one by calling its method again does not touch the other.
    /// </summary>
    private static void ClearGroup()
    {
      // Fresh allocation, as in DisableWindow. Readers that copied the previous cancelSet
      // reference into a local keep the old dictionary and do not see the rebuilt one; only reads
      // through the field see the new entries.
      ServerInvoker.cancelSet = new Dictionary<string, int>();
      // Same indexer-based writes as the other table. A repeated key is silently overwritten, and
      // a null key throws ArgumentNullException partway through, leaving cancelSet holding only
      // the entries written before the failure. Example: after this line, the string for 30922
      // maps to 0 in this table as well.
      ServerInvoker.cancelSet[PathSite.ClearVector(30922)] = 0;
      ServerInvoker.cancelSet[PathSite.ClearVector(30933)] = 1;
      ServerInvoker.cancelSet[PathSite.ClearVector(30946)] = 2;
      ServerInvoker.cancelSet[PathSite.ClearVector(30963)] = 3;
      ServerInvoker.cancelSet[PathSite.ClearVector(30984)] = 4;
      ServerInvoker.cancelSet[PathSite.ClearVector(30997)] = 5;
      ServerInvoker.cancelSet[PathSite.ClearVector(31012)] = 6;
      ServerInvoker.cancelSet[PathSite.ClearVector(31807)] = 7;
      ServerInvoker.cancelSet[PathSite.ClearVector(31052)] = 8;
      ServerInvoker.cancelSet[PathSite.ClearVector(31071)] = 9;
      ServerInvoker.cancelSet[PathSite.ClearVector(31092)] = 10;
      ServerInvoker.cancelSet[PathSite.ClearVector(31109)] = 11;
      ServerInvoker.cancelSet[PathSite.ClearVector(31118)] = 12;
      ServerInvoker.cancelSet[PathSite.ClearVector(31129)] = 13;
      ServerInvoker.cancelSet[PathSite.ClearVector(31142)] = 14;
      ServerInvoker.cancelSet[PathSite.ClearVector(31155)] = 15;
      ServerInvoker.cancelSet[PathSite.ClearVector(31166)] = 16;
      ServerInvoker.cancelSet[PathSite.ClearVector(31175)] = 17;
      ServerInvoker.cancelSet[PathSite.ClearVector(31182)] = 18;
      ServerInvoker.cancelSet[PathSite.ClearVector(31189)] = 19;
      ServerInvoker.cancelSet[PathSite.ClearVector(31200)] = 20;
      ServerInvoker.cancelSet[PathSite.ClearVector(31209)] = 21;
      ServerInvoker.cancelSet[PathSite.ClearVector(31218)] = 22;
      ServerInvoker.cancelSet[PathSite.ClearVector(31225)] = 23;
      ServerInvoker.cancelSet[PathSite.ClearVector(31236)] = 24;
      ServerInvoker.cancelSet[PathSite.ClearVector(31247)] = 25;
      ServerInvoker.cancelSet[PathSite.ClearVector(31256)] = 26;
      ServerInvoker.cancelSet[PathSite.ClearVector(31267)] = 27;
      ServerInvoker.cancelSet[PathSite.ClearVector(31286)] = 28;
      ServerInvoker.cancelSet[PathSite.ClearVector(31295)] = 29;
      ServerInvoker.cancelSet[PathSite.ClearVector(31306)] = 30;
      ServerInvoker.cancelSet[PathSite.ClearVector(31321)] = 31;
      ServerInvoker.cancelSet[PathSite.ClearVector(31338)] = 32;
      ServerInvoker.cancelSet[PathSite.ClearVector(31343)] = 33;
      ServerInvoker.cancelSet[PathSite.ClearVector(31346)] = 34;
      ServerInvoker.cancelSet[PathSite.ClearVector(31349)] = 35;
      ServerInvoker.cancelSet[PathSite.ClearVector(31352)] = 36;
      ServerInvoker.cancelSet[PathSite.ClearVector(31355)] = 37;
      ServerInvoker.cancelSet[PathSite.ClearVector(31358)] = 38;
      ServerInvoker.cancelSet[PathSite.ClearVector(31361)] = 39;
      // The small argument 166 again maps to 40 here, matching the other table, so the same string
      // yields the same code from either field.
      ServerInvoker.cancelSet[PathSite.ClearVector(166)] = 40;
      ServerInvoker.cancelSet[PathSite.ClearVector(31364)] = 41;
      ServerInvoker.cancelSet[PathSite.ClearVector(31367)] = 42;
      ServerInvoker.cancelSet[PathSite.ClearVector(31370)] = 43;
      ServerInvoker.cancelSet[PathSite.ClearVector(31373)] = 44;
      ServerInvoker.cancelSet[PathSite.ClearVector(31376)] = 45;
      ServerInvoker.cancelSet[PathSite.ClearVector(31379)] = 46;
      ServerInvoker.cancelSet[PathSite.ClearVector(31382)] = 47;
      ServerInvoker.cancelSet[PathSite.ClearVector(31385)] = 48;
      ServerInvoker.cancelSet[PathSite.ClearVector(31388)] = 49;
      ServerInvoker.cancelSet[PathSite.ClearVector(31391)] = 50;
      ServerInvoker.cancelSet[PathSite.ClearVector(31394)] = 51;
      ServerInvoker.cancelSet[PathSite.ClearVector(31397)] = 52;
      ServerInvoker.cancelSet[PathSite.ClearVector(31400)] = 53;
      ServerInvoker.cancelSet[PathSite.ClearVector(163)] = 54;
      ServerInvoker.cancelSet[PathSite.ClearVector(31403)] = 55;
      ServerInvoker.cancelSet[PathSite.ClearVector(31406)] = 56;
      ServerInvoker.cancelSet[PathSite.ClearVector(31409)] = 57;
      ServerInvoker.cancelSet[PathSite.ClearVector(31412)] = 58;
      ServerInvoker.cancelSet[PathSite.ClearVector(31415)] = 59;
      ServerInvoker.cancelSet[PathSite.ClearVector(31438)] = 60;
      ServerInvoker.cancelSet[PathSite.ClearVector(31457)] = 61;
      ServerInvoker.cancelSet[PathSite.ClearVector(31482)] = 62;
      ServerInvoker.cancelSet[PathSite.ClearVector(31505)] = 63;
      ServerInvoker.cancelSet[PathSite.ClearVector(32229)] = 64;
      ServerInvoker.cancelSet[PathSite.ClearVector(31545)] = 65;
      ServerInvoker.cancelSet[PathSite.ClearVector(31548)] = 66;
      ServerInvoker.cancelSet[PathSite.ClearVector(31551)] = 67;
      ServerInvoker.cancelSet[PathSite.ClearVector(31554)] = 68;
      ServerInvoker.cancelSet[PathSite.ClearVector(31557)] = 69;
      ServerInvoker.cancelSet[PathSite.ClearVector(31560)] = 70;
      ServerInvoker.cancelSet[PathSite.ClearVector(31563)] = 71;
      ServerInvoker.cancelSet[PathSite.ClearVector(31566)] = 72;
      ServerInvoker.cancelSet[PathSite.ClearVector(31569)] = 73;
      ServerInvoker.cancelSet[PathSite.ClearVector(31572)] = 74;
      ServerInvoker.cancelSet[PathSite.ClearVector(31575)] = 75;
      ServerInvoker.cancelSet[PathSite.ClearVector(31578)] = 76;
      ServerInvoker.cancelSet[PathSite.ClearVector(31581)] = 77;
      ServerInvoker.cancelSet[PathSite.ClearVector(31584)] = 78;
      ServerInvoker.cancelSet[PathSite.ClearVector(31587)] = 79;
      ServerInvoker.cancelSet[PathSite.ClearVector(31590)] = 80;
      ServerInvoker.cancelSet[PathSite.ClearVector(31593)] = 81;
      ServerInvoker.cancelSet[PathSite.ClearVector(31596)] = 82;
      ServerInvoker.cancelSet[PathSite.ClearVector(31599)] = 83;
      ServerInvoker.cancelSet[PathSite.ClearVector(31602)] = 84;
      ServerInvoker.cancelSet[PathSite.ClearVector(31605)] = 85;
      ServerInvoker.cancelSet[PathSite.ClearVector(31608)] = 86;
      ServerInvoker.cancelSet[PathSite.ClearVector(31611)] = 87;
      ServerInvoker.cancelSet[PathSite.ClearVector(31614)] = 88;
      ServerInvoker.cancelSet[PathSite.ClearVector(31617)] = 89;
      ServerInvoker.cancelSet[PathSite.ClearVector(31620)] = 90;
      ServerInvoker.cancelSet[PathSite.ClearVector(31623)] = 91;
      ServerInvoker.cancelSet[PathSite.ClearVector(31642)] = 92;
      ServerInvoker.cancelSet[PathSite.ClearVector(31649)] = 93;
      ServerInvoker.cancelSet[PathSite.ClearVector(31670)] = 94;
      // The first of the seven writes for 32041 in this table. As in DisableWindow, if ClearVector
      // is consistent for equal arguments, only the last one, which stores 125, survives.
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 95;
      ServerInvoker.cancelSet[PathSite.ClearVector(38015)] = 96;
      // Replaces the 95 written two lines above with 97. Later lines replace it again with 109,
      // 111, 112, 117 and finally 125, so the intermediate codes cannot be reached through this
      // key once the method returns.
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 97;
      ServerInvoker.cancelSet[PathSite.ClearVector(32054)] = 98;
      ServerInvoker.cancelSet[PathSite.ClearVector(31762)] = 99;
      ServerInvoker.cancelSet[PathSite.ClearVector(32083)] = 100;
      ServerInvoker.cancelSet[PathSite.ClearVector(32164)] = 101;
      ServerInvoker.cancelSet[PathSite.ClearVector(31961)] = 102;
      ServerInvoker.cancelSet[PathSite.ClearVector(31974)] = 103;
      ServerInvoker.cancelSet[PathSite.ClearVector(32251)] = 104;
      ServerInvoker.cancelSet[PathSite.ClearVector(32181)] = 105;
      ServerInvoker.cancelSet[PathSite.ClearVector(33275)] = 106;
      ServerInvoker.cancelSet[PathSite.ClearVector(31882)] = 107;
      ServerInvoker.cancelSet[PathSite.ClearVector(32483)] = 108;
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 109;
      ServerInvoker.cancelSet[PathSite.ClearVector(33388)] = 110;
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 111;
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 112;
      ServerInvoker.cancelSet[PathSite.ClearVector(31526)] = 113;
      ServerInvoker.cancelSet[PathSite.ClearVector(31031)] = 114;
      ServerInvoker.cancelSet[PathSite.ClearVector(31830)] = 115;
      ServerInvoker.cancelSet[PathSite.ClearVector(32108)] = 116;
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 117;
      ServerInvoker.cancelSet[PathSite.ClearVector(31948)] = 118;
      ServerInvoker.cancelSet[PathSite.ClearVector(32416)] = 119;
      ServerInvoker.cancelSet[PathSite.ClearVector(32272)] = 120;
      ServerInvoker.cancelSet[PathSite.ClearVector(32636)] = 121;
      ServerInvoker.cancelSet[PathSite.ClearVector(33740)] = 122;
      ServerInvoker.cancelSet[PathSite.ClearVector(31909)] = 123;
      ServerInvoker.cancelSet[PathSite.ClearVector(32561)] = 124;
      ServerInvoker.cancelSet[PathSite.ClearVector(32041)] = 125;
      ServerInvoker.cancelSet[PathSite.ClearVector(33853)] = 126;
      ServerInvoker.cancelSet[PathSite.ClearVector(33369)] = 127;
      ServerInvoker.cancelSet[PathSite.ClearVector(31691)] = 128;
      ServerInvoker.cancelSet[PathSite.ClearVector(31712)] = 129;
      ServerInvoker.cancelSet[PathSite.ClearVector(31721)] = 130;
      ServerInvoker.cancelSet[PathSite.ClearVector(31790)] = 131;
      ServerInvoker.cancelSet[PathSite.ClearVector(31755)] = 132;
      ServerInvoker.cancelSet[PathSite.ClearVector(32741)] = 133;
      ServerInvoker.cancelSet[PathSite.ClearVector(31775)] = 134;
      ServerInvoker.cancelSet[PathSite.ClearVector(32326)] = 135;
      ServerInvoker.cancelSet[PathSite.ClearVector(32917)] = 136;
      ServerInvoker.cancelSet[PathSite.ClearVector(32434)] = 137;
      ServerInvoker.cancelSet[PathSite.ClearVector(31855)] = 138;
      ServerInvoker.cancelSet[PathSite.ClearVector(32610)] = 139;
      // Repeat of 31129: the 13 stored earlier becomes 140. A maintainer who reorders these lines
      // changes which code survives for a repeated key, because the surviving value is always the
      // one written last.
      ServerInvoker.cancelSet[PathSite.ClearVector(31129)] = 140;
      ServerInvoker.cancelSet[PathSite.ClearVector(32834)] = 141;
      ServerInvoker.cancelSet[PathSite.ClearVector(32283)] = 142;
      ServerInvoker.cancelSet[PathSite.ClearVector(32760)] = 143;
      ServerInvoker.cancelSet[PathSite.ClearVector(32677)] = 144;
      ServerInvoker.cancelSet[PathSite.ClearVector(32811)] = 145;
      ServerInvoker.cancelSet[PathSite.ClearVector(32890)] = 146;
      ServerInvoker.cancelSet[PathSite.ClearVector(32240)] = 147;
      ServerInvoker.cancelSet[PathSite.ClearVector(32631)] = 148;
      ServerInvoker.cancelSet[PathSite.ClearVector(32022)] = 149;
      ServerInvoker.cancelSet[PathSite.ClearVector(31993)] = 150;
      ServerInvoker.cancelSet[PathSite.ClearVector(32352)] = 151;
      ServerInvoker.cancelSet[PathSite.ClearVector(32587)] = 152;
      ServerInvoker.cancelSet[PathSite.ClearVector(32488)] = 153;
      ServerInvoker.cancelSet[PathSite.ClearVector(32135)] = 154;
      ServerInvoker.cancelSet[PathSite.ClearVector(32707)] = 155;
      ServerInvoker.cancelSet[PathSite.ClearVector(32662)] = 156;
      ServerInvoker.cancelSet[PathSite.ClearVector(32784)] = 157;
      ServerInvoker.cancelSet[PathSite.ClearVector(32204)] = 158;
      ServerInvoker.cancelSet[PathSite.ClearVector(32991)] = 159;
      ServerInvoker.cancelSet[PathSite.ClearVector(32936)] = 160;
      ServerInvoker.cancelSet[PathSite.ClearVector(32949)] = 161;
      ServerInvoker.cancelSet[PathSite.ClearVector(33015)] = 162;
      ServerInvoker.cancelSet[PathSite.ClearVector(32972)] = 163;
      ServerInvoker.cancelSet[PathSite.ClearVector(33004)] = 164;
      ServerInvoker.cancelSet[PathSite.ClearVector(32429)] = 165;
      ServerInvoker.cancelSet[PathSite.ClearVector(33028)] = 166;
      ServerInvoker.cancelSet[PathSite.ClearVector(33100)] = 167;
      ServerInvoker.cancelSet[PathSite.ClearVector(33045)] = 168;
      ServerInvoker.cancelSet[PathSite.ClearVector(33058)] = 169;
      ServerInvoker.cancelSet[PathSite.ClearVector(33081)] = 170;
      ServerInvoker.cancelSet[PathSite.ClearVector(33168)] = 171;
      ServerInvoker.cancelSet[PathSite.ClearVector(33113)] = 172;
      ServerInvoker.cancelSet[PathSite.ClearVector(33126)] = 173;
      ServerInvoker.cancelSet[PathSite.ClearVector(33149)] = 174;
      ServerInvoker.cancelSet[PathSite.ClearVector(32655)] = 175;
      ServerInvoker.cancelSet[PathSite.ClearVector(33181)] = 176;
      ServerInvoker.cancelSet[PathSite.ClearVector(33249)] = 177;
      ServerInvoker.cancelSet[PathSite.ClearVector(33194)] = 178;
      ServerInvoker.cancelSet[PathSite.ClearVector(33207)] = 179;
      ServerInvoker.cancelSet[PathSite.ClearVector(33262)] = 180;
      ServerInvoker.cancelSet[PathSite.ClearVector(33230)] = 181;
      ServerInvoker.cancelSet[PathSite.ClearVector(32873)] = 182;
      ServerInvoker.cancelSet[PathSite.ClearVector(32470)] = 183;
      ServerInvoker.cancelSet[PathSite.ClearVector(33343)] = 184;
      ServerInvoker.cancelSet[PathSite.ClearVector(33288)] = 185;
      ServerInvoker.cancelSet[PathSite.ClearVector(33301)] = 186;
      ServerInvoker.cancelSet[PathSite.ClearVector(33324)] = 187;
      ServerInvoker.cancelSet[PathSite.ClearVector(33356)] = 188;
      ServerInvoker.cancelSet[PathSite.ClearVector(32696)] = 189;
      ServerInvoker.cancelSet[PathSite.ClearVector(32566)] = 190;
      ServerInvoker.cancelSet[PathSite.ClearVector(33456)] = 191;
      ServerInvoker.cancelSet[PathSite.ClearVector(33401)] = 192;
      ServerInvoker.cancelSet[PathSite.ClearVector(33414)] = 193;
      ServerInvoker.cancelSet[PathSite.ClearVector(33480)] = 194;
      ServerInvoker.cancelSet[PathSite.ClearVector(33437)] = 195;
      ServerInvoker.cancelSet[PathSite.ClearVector(33469)] = 196;
      ServerInvoker.cancelSet[PathSite.ClearVector(32513)] = 197;
      ServerInvoker.cancelSet[PathSite.ClearVector(33493)] = 198;
      ServerInvoker.cancelSet[PathSite.ClearVector(33565)] = 199;
      ServerInvoker.cancelSet[PathSite.ClearVector(33510)] = 200;
      ServerInvoker.cancelSet[PathSite.ClearVector(33523)] = 201;
      ServerInvoker.cancelSet[PathSite.ClearVector(33546)] = 202;
      ServerInvoker.cancelSet[PathSite.ClearVector(33633)] = 203;
      ServerInvoker.cancelSet[PathSite.ClearVector(33578)] = 204;
      ServerInvoker.cancelSet[PathSite.ClearVector(33591)] = 205;
      ServerInvoker.cancelSet[PathSite.ClearVector(33614)] = 206;
      ServerInvoker.cancelSet[PathSite.ClearVector(32866)] = 207;
      ServerInvoker.cancelSet[PathSite.ClearVector(33646)] = 208;
      ServerInvoker.cancelSet[PathSite.ClearVector(33714)] = 209;
      ServerInvoker.cancelSet[PathSite.ClearVector(33659)] = 210;
      ServerInvoker.cancelSet[PathSite.ClearVector(33672)] = 211;
      ServerInvoker.cancelSet[PathSite.ClearVector(33727)] = 212;
      ServerInvoker.cancelSet[PathSite.ClearVector(33695)] = 213;
      ServerInvoker.cancelSet[PathSite.ClearVector(32728)] = 214;
      ServerInvoker.cancelSet[PathSite.ClearVector(32548)] = 215;
      ServerInvoker.cancelSet[PathSite.ClearVector(33808)] = 216;
      ServerInvoker.cancelSet[PathSite.ClearVector(33753)] = 217;
      ServerInvoker.cancelSet[PathSite.ClearVector(33766)] = 218;
      ServerInvoker.cancelSet[PathSite.ClearVector(33789)] = 219;
      ServerInvoker.cancelSet[PathSite.ClearVector(33821)] = 220;
      ServerInvoker.cancelSet[PathSite.ClearVector(32773)] = 221;
      // Final write, for code 222. As in the other table, the finished dictionary holds at most
      // 216 entries. Keeping these lines in step with the matching lines in DisableWindow is what
      // keeps the two tables identical.
      ServerInvoker.cancelSet[PathSite.ClearVector(33834)] = 222;
    }
  }
}
