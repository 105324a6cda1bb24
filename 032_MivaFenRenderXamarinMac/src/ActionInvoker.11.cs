/*
 * Builds a static lookup from strings to small integers, replacing whatever table the class held
 * before. Each key is the string returned by MethodInvoker.ExtractTreeNode for a fixed integer
 * argument, and each value is the position of that assignment in the sequence, from 0 up to 222.
 * Because the table is rebuilt by assigning through the indexer, an argument that appears more
 * than once keeps only its last value. Code elsewhere in the class that reads syncObjectAvailable
 * depends on this method having run first and having finished.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ActionInvoker : ReferenceHelper
  {
    /// <summary>
    /// Takes no input and returns nothing; its only effect is to set the static field
    /// syncObjectAvailable to a freshly filled dictionary. Every call rebuilds the same table from
    /// scratch, so any entries added or changed since the last call are lost. The field is static,
    /// so one table is shared by the whole class and not held per instance.
    /// </summary>
    private static void ClearOutline()
    {
      // A new dictionary is created rather than the old one being emptied, so any caller that kept
      // a reference to the previous table still sees the old contents. The default comparer for
      // string keys is used, which is ordinal and case-sensitive, so lookups must match the
      // produced key exactly. The field is set before any entries go in, so reads are only
      // meaningful after this method returns.
      syncObjectAvailable = new Dictionary<string, int>();
      // Each line pairs the string returned for one integer argument with the next integer in
      // sequence. The indexer is used instead of Add, so a repeated key overwrites the earlier
      // value and does not throw. If ExtractTreeNode ever returned null, the indexer would throw
      // ArgumentNullException. That would leave the field pointing at a partly filled table,
      // because it was assigned before this first entry.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30922)] = 0;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30933)] = 1;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30946)] = 2;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30963)] = 3;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30984)] = 4;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(30997)] = 5;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31012)] = 6;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31807)] = 7;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31052)] = 8;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31071)] = 9;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31092)] = 10;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31109)] = 11;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31118)] = 12;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31129)] = 13;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31142)] = 14;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31155)] = 15;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31166)] = 16;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31175)] = 17;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31182)] = 18;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31189)] = 19;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31200)] = 20;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31209)] = 21;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31218)] = 22;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31225)] = 23;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31236)] = 24;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31247)] = 25;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31256)] = 26;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31267)] = 27;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31286)] = 28;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31295)] = 29;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31306)] = 30;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31321)] = 31;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31338)] = 32;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31343)] = 33;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31346)] = 34;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31349)] = 35;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31352)] = 36;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31355)] = 37;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31358)] = 38;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31361)] = 39;
      // The arguments do not rise in step with the values. Here 166 maps to 40, and further down
      // 163 maps to 54. The integer a key receives comes only from the position of its line, so
      // reordering or inserting lines shifts every value after it.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(166)] = 40;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31364)] = 41;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31367)] = 42;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31370)] = 43;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31373)] = 44;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31376)] = 45;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31379)] = 46;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31382)] = 47;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31385)] = 48;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31388)] = 49;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31391)] = 50;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31394)] = 51;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31397)] = 52;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31400)] = 53;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(163)] = 54;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31403)] = 55;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31406)] = 56;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31409)] = 57;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31412)] = 58;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31415)] = 59;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31438)] = 60;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31457)] = 61;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31482)] = 62;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31505)] = 63;
      // Arguments again run out of order from here on, such as 32229 for 64 next to 31505 for 63.
      // Only the written value on each line matters, not the size of the argument.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32229)] = 64;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31545)] = 65;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31548)] = 66;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31551)] = 67;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31554)] = 68;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31557)] = 69;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31560)] = 70;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31563)] = 71;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31566)] = 72;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31569)] = 73;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31572)] = 74;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31575)] = 75;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31578)] = 76;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31581)] = 77;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31584)] = 78;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31587)] = 79;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31590)] = 80;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31593)] = 81;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31596)] = 82;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31599)] = 83;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31602)] = 84;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31605)] = 85;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31608)] = 86;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31611)] = 87;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31614)] = 88;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31617)] = 89;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31620)] = 90;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31623)] = 91;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31642)] = 92;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31649)] = 93;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31670)] = 94;
      // The argument 32041 first appears here, with value 95. The same argument is passed again at
      // 97, 109, 111, 112, 117 and 125.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 95;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(38015)] = 96;
      // The second use of 32041 overwrites the value 95 with 97 if the call returns the same
      // string both times. In that case no key maps to 95 after this line.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 97;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32054)] = 98;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31762)] = 99;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32083)] = 100;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32164)] = 101;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31961)] = 102;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31974)] = 103;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32251)] = 104;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32181)] = 105;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33275)] = 106;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31882)] = 107;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32483)] = 108;
      // A third assignment for argument 32041 moves that key to 109.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 109;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33388)] = 110;
      // Two consecutive assignments for 32041 leave that key at 112 once the next line has run.
      // The value 111 is replaced straight away.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 111;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 112;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31526)] = 113;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31031)] = 114;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31830)] = 115;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32108)] = 116;
      // Argument 32041 is updated again, now to 117.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 117;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31948)] = 118;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32416)] = 119;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32272)] = 120;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32636)] = 121;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33740)] = 122;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31909)] = 123;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32561)] = 124;
      // This is the last line that uses argument 32041, so if the call returns the same string
      // every time, that key ends at 125. The values 95, 97, 109, 111, 112 and 117 then belong to
      // no key.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32041)] = 125;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33853)] = 126;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33369)] = 127;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31691)] = 128;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31712)] = 129;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31721)] = 130;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31790)] = 131;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31755)] = 132;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32741)] = 133;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31775)] = 134;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32326)] = 135;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32917)] = 136;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32434)] = 137;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31855)] = 138;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32610)] = 139;
      // Argument 31129 was already assigned value 13 near the top of the method. If it yields the
      // same string, this line replaces 13 with 140, and no key maps to 13 afterwards.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31129)] = 140;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32834)] = 141;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32283)] = 142;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32760)] = 143;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32677)] = 144;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32811)] = 145;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32890)] = 146;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32240)] = 147;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32631)] = 148;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32022)] = 149;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(31993)] = 150;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32352)] = 151;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32587)] = 152;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32488)] = 153;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32135)] = 154;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32707)] = 155;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32662)] = 156;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32784)] = 157;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32204)] = 158;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32991)] = 159;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32936)] = 160;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32949)] = 161;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33015)] = 162;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32972)] = 163;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33004)] = 164;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32429)] = 165;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33028)] = 166;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33100)] = 167;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33045)] = 168;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33058)] = 169;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33081)] = 170;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33168)] = 171;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33113)] = 172;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33126)] = 173;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33149)] = 174;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32655)] = 175;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33181)] = 176;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33249)] = 177;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33194)] = 178;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33207)] = 179;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33262)] = 180;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33230)] = 181;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32873)] = 182;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32470)] = 183;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33343)] = 184;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33288)] = 185;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33301)] = 186;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33324)] = 187;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33356)] = 188;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32696)] = 189;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32566)] = 190;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33456)] = 191;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33401)] = 192;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33414)] = 193;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33480)] = 194;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33437)] = 195;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33469)] = 196;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32513)] = 197;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33493)] = 198;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33565)] = 199;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33510)] = 200;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33523)] = 201;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33546)] = 202;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33633)] = 203;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33578)] = 204;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33591)] = 205;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33614)] = 206;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32866)] = 207;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33646)] = 208;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33714)] = 209;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33659)] = 210;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33672)] = 211;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33727)] = 212;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33695)] = 213;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32728)] = 214;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32548)] = 215;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33808)] = 216;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33753)] = 217;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33766)] = 218;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33789)] = 219;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33821)] = 220;
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(32773)] = 221;
      // The final entry gives the highest value, 222. The table therefore has at most 223 entries,
      // and fewer when repeated arguments produce equal keys. Any code that looks up a string
      // missing from this list gets no entry, so it must handle absent keys itself.
      syncObjectAvailable[MethodInvoker.ExtractTreeNode(33834)] = 222;
    }
  }
}
