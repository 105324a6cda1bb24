/*
 * Builds a static lookup table that maps strings to consecutive integer codes. A single method
 * allocates a new Dictionary<string,int> and stores it in the static field propStoreAvailable. It
 * then writes 223 entries whose keys come from TemplateDesigner.OpenNode and whose values run from
 * 0 to 222 in statement order. Entries are written through the indexer, so a key that repeats
 * replaces its earlier value instead of throwing. Code that reads propStoreAvailable depends on
 * this method having run first; before that, the field holds whatever it held before, or no table
 * at all.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
  internal partial class AddinProvider : ToolbarSettings
  {
    /// <summary>
    /// Takes no arguments and returns nothing; its only effect is replacing propStoreAvailable with
    /// a freshly filled dictionary. Calling it again discards the previous table and repeats every
    /// OpenNode call, so a caller still holding the old dictionary reference keeps the old
    /// contents. Because it is private and static, only members of AddinProvider can run it.
    /// </summary>
    private static void FormatFile()
    {
      // The new dictionary uses the default string comparer, which compares keys ordinally and
      // case-sensitively, so two keys that differ only in letter case become separate entries. The
      // field is assigned before any entry is written, so another thread reading
      // propStoreAvailable while this method runs could see a partly filled table.
      propStoreAvailable = new Dictionary<string, int>();
      // Each statement gets a key by passing an integer argument to TemplateDesigner.OpenNode and
      // stores the statement's position as the value: this first one maps to 0, the next to 1, and
      // so on. If OpenNode returns null, the Dictionary indexer throws ArgumentNullException, and
      // none of the later entries are written.
      propStoreAvailable[TemplateDesigner.OpenNode(30922)] = 0;
      propStoreAvailable[TemplateDesigner.OpenNode(30933)] = 1;
      propStoreAvailable[TemplateDesigner.OpenNode(30946)] = 2;
      propStoreAvailable[TemplateDesigner.OpenNode(30963)] = 3;
      propStoreAvailable[TemplateDesigner.OpenNode(30984)] = 4;
      propStoreAvailable[TemplateDesigner.OpenNode(30997)] = 5;
      propStoreAvailable[TemplateDesigner.OpenNode(31012)] = 6;
      propStoreAvailable[TemplateDesigner.OpenNode(31807)] = 7;
      propStoreAvailable[TemplateDesigner.OpenNode(31052)] = 8;
      propStoreAvailable[TemplateDesigner.OpenNode(31071)] = 9;
      propStoreAvailable[TemplateDesigner.OpenNode(31092)] = 10;
      propStoreAvailable[TemplateDesigner.OpenNode(31109)] = 11;
      propStoreAvailable[TemplateDesigner.OpenNode(31118)] = 12;
      propStoreAvailable[TemplateDesigner.OpenNode(31129)] = 13;
      propStoreAvailable[TemplateDesigner.OpenNode(31142)] = 14;
      propStoreAvailable[TemplateDesigner.OpenNode(31155)] = 15;
      propStoreAvailable[TemplateDesigner.OpenNode(31166)] = 16;
      propStoreAvailable[TemplateDesigner.OpenNode(31175)] = 17;
      propStoreAvailable[TemplateDesigner.OpenNode(31182)] = 18;
      propStoreAvailable[TemplateDesigner.OpenNode(31189)] = 19;
      propStoreAvailable[TemplateDesigner.OpenNode(31200)] = 20;
      propStoreAvailable[TemplateDesigner.OpenNode(31209)] = 21;
      propStoreAvailable[TemplateDesigner.OpenNode(31218)] = 22;
      propStoreAvailable[TemplateDesigner.OpenNode(31225)] = 23;
      propStoreAvailable[TemplateDesigner.OpenNode(31236)] = 24;
      propStoreAvailable[TemplateDesigner.OpenNode(31247)] = 25;
      propStoreAvailable[TemplateDesigner.OpenNode(31256)] = 26;
      propStoreAvailable[TemplateDesigner.OpenNode(31267)] = 27;
      propStoreAvailable[TemplateDesigner.OpenNode(31286)] = 28;
      propStoreAvailable[TemplateDesigner.OpenNode(31295)] = 29;
      propStoreAvailable[TemplateDesigner.OpenNode(31306)] = 30;
      propStoreAvailable[TemplateDesigner.OpenNode(31321)] = 31;
      propStoreAvailable[TemplateDesigner.OpenNode(31338)] = 32;
      propStoreAvailable[TemplateDesigner.OpenNode(31343)] = 33;
      propStoreAvailable[TemplateDesigner.OpenNode(31346)] = 34;
      propStoreAvailable[TemplateDesigner.OpenNode(31349)] = 35;
      propStoreAvailable[TemplateDesigner.OpenNode(31352)] = 36;
      propStoreAvailable[TemplateDesigner.OpenNode(31355)] = 37;
      propStoreAvailable[TemplateDesigner.OpenNode(31358)] = 38;
      propStoreAvailable[TemplateDesigner.OpenNode(31361)] = 39;
      // The values keep counting up by one regardless of the argument passed to OpenNode; here 40
      // follows 39 even though the argument breaks the rising sequence of the neighbouring
      // statements. Lookups go by string, so the order of the statements affects only which write
      // wins when keys repeat.
      propStoreAvailable[TemplateDesigner.OpenNode(166)] = 40;
      propStoreAvailable[TemplateDesigner.OpenNode(31364)] = 41;
      propStoreAvailable[TemplateDesigner.OpenNode(31367)] = 42;
      propStoreAvailable[TemplateDesigner.OpenNode(31370)] = 43;
      propStoreAvailable[TemplateDesigner.OpenNode(31373)] = 44;
      propStoreAvailable[TemplateDesigner.OpenNode(31376)] = 45;
      propStoreAvailable[TemplateDesigner.OpenNode(31379)] = 46;
      propStoreAvailable[TemplateDesigner.OpenNode(31382)] = 47;
      propStoreAvailable[TemplateDesigner.OpenNode(31385)] = 48;
      propStoreAvailable[TemplateDesigner.OpenNode(31388)] = 49;
      propStoreAvailable[TemplateDesigner.OpenNode(31391)] = 50;
      propStoreAvailable[TemplateDesigner.OpenNode(31394)] = 51;
      propStoreAvailable[TemplateDesigner.OpenNode(31397)] = 52;
      propStoreAvailable[TemplateDesigner.OpenNode(31400)] = 53;
      propStoreAvailable[TemplateDesigner.OpenNode(163)] = 54;
      propStoreAvailable[TemplateDesigner.OpenNode(31403)] = 55;
      propStoreAvailable[TemplateDesigner.OpenNode(31406)] = 56;
      propStoreAvailable[TemplateDesigner.OpenNode(31409)] = 57;
      propStoreAvailable[TemplateDesigner.OpenNode(31412)] = 58;
      propStoreAvailable[TemplateDesigner.OpenNode(31415)] = 59;
      propStoreAvailable[TemplateDesigner.OpenNode(31438)] = 60;
      propStoreAvailable[TemplateDesigner.OpenNode(31457)] = 61;
      propStoreAvailable[TemplateDesigner.OpenNode(31482)] = 62;
      propStoreAvailable[TemplateDesigner.OpenNode(31505)] = 63;
      propStoreAvailable[TemplateDesigner.OpenNode(32229)] = 64;
      propStoreAvailable[TemplateDesigner.OpenNode(31545)] = 65;
      propStoreAvailable[TemplateDesigner.OpenNode(31548)] = 66;
      propStoreAvailable[TemplateDesigner.OpenNode(31551)] = 67;
      propStoreAvailable[TemplateDesigner.OpenNode(31554)] = 68;
      propStoreAvailable[TemplateDesigner.OpenNode(31557)] = 69;
      propStoreAvailable[TemplateDesigner.OpenNode(31560)] = 70;
      propStoreAvailable[TemplateDesigner.OpenNode(31563)] = 71;
      propStoreAvailable[TemplateDesigner.OpenNode(31566)] = 72;
      propStoreAvailable[TemplateDesigner.OpenNode(31569)] = 73;
      propStoreAvailable[TemplateDesigner.OpenNode(31572)] = 74;
      propStoreAvailable[TemplateDesigner.OpenNode(31575)] = 75;
      propStoreAvailable[TemplateDesigner.OpenNode(31578)] = 76;
      propStoreAvailable[TemplateDesigner.OpenNode(31581)] = 77;
      propStoreAvailable[TemplateDesigner.OpenNode(31584)] = 78;
      propStoreAvailable[TemplateDesigner.OpenNode(31587)] = 79;
      propStoreAvailable[TemplateDesigner.OpenNode(31590)] = 80;
      propStoreAvailable[TemplateDesigner.OpenNode(31593)] = 81;
      propStoreAvailable[TemplateDesigner.OpenNode(31596)] = 82;
      propStoreAvailable[TemplateDesigner.OpenNode(31599)] = 83;
      propStoreAvailable[TemplateDesigner.OpenNode(31602)] = 84;
      propStoreAvailable[TemplateDesigner.OpenNode(31605)] = 85;
      propStoreAvailable[TemplateDesigner.OpenNode(31608)] = 86;
      propStoreAvailable[TemplateDesigner.OpenNode(31611)] = 87;
      propStoreAvailable[TemplateDesigner.OpenNode(31614)] = 88;
      propStoreAvailable[TemplateDesigner.OpenNode(31617)] = 89;
      propStoreAvailable[TemplateDesigner.OpenNode(31620)] = 90;
      propStoreAvailable[TemplateDesigner.OpenNode(31623)] = 91;
      propStoreAvailable[TemplateDesigner.OpenNode(31642)] = 92;
      propStoreAvailable[TemplateDesigner.OpenNode(31649)] = 93;
      propStoreAvailable[TemplateDesigner.OpenNode(31670)] = 94;
      // OpenNode(32041) also appears in the statements for 97, 109, 111, 112, 117 and 125. If
      // OpenNode yields the same string for the same argument, each of these writes overwrites the
      // previous one. The key then ends up mapped to 125, and lookups never return 95, 97, 109,
      // 111, 112 or 117 for it. Moving or deleting one of these statements changes the surviving
      // value only if it is the last of them.
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 95;
      propStoreAvailable[TemplateDesigner.OpenNode(38015)] = 96;
      // Trace for the repeated key: after this line it maps to 97, replacing the 95 written two
      // statements earlier. The entry count does not grow, because the indexer updates an existing
      // key in place.
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 97;
      propStoreAvailable[TemplateDesigner.OpenNode(32054)] = 98;
      propStoreAvailable[TemplateDesigner.OpenNode(31762)] = 99;
      propStoreAvailable[TemplateDesigner.OpenNode(32083)] = 100;
      propStoreAvailable[TemplateDesigner.OpenNode(32164)] = 101;
      propStoreAvailable[TemplateDesigner.OpenNode(31961)] = 102;
      propStoreAvailable[TemplateDesigner.OpenNode(31974)] = 103;
      propStoreAvailable[TemplateDesigner.OpenNode(32251)] = 104;
      propStoreAvailable[TemplateDesigner.OpenNode(32181)] = 105;
      propStoreAvailable[TemplateDesigner.OpenNode(33275)] = 106;
      propStoreAvailable[TemplateDesigner.OpenNode(31882)] = 107;
      propStoreAvailable[TemplateDesigner.OpenNode(32483)] = 108;
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 109;
      propStoreAvailable[TemplateDesigner.OpenNode(33388)] = 110;
      // The same argument appears in two adjacent statements: 112 immediately replaces 111. So, on
      // the assumption that equal arguments give equal strings, 111 never survives even past this
      // pair.
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 111;
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 112;
      propStoreAvailable[TemplateDesigner.OpenNode(31526)] = 113;
      propStoreAvailable[TemplateDesigner.OpenNode(31031)] = 114;
      propStoreAvailable[TemplateDesigner.OpenNode(31830)] = 115;
      propStoreAvailable[TemplateDesigner.OpenNode(32108)] = 116;
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 117;
      propStoreAvailable[TemplateDesigner.OpenNode(31948)] = 118;
      propStoreAvailable[TemplateDesigner.OpenNode(32416)] = 119;
      propStoreAvailable[TemplateDesigner.OpenNode(32272)] = 120;
      propStoreAvailable[TemplateDesigner.OpenNode(32636)] = 121;
      propStoreAvailable[TemplateDesigner.OpenNode(33740)] = 122;
      propStoreAvailable[TemplateDesigner.OpenNode(31909)] = 123;
      propStoreAvailable[TemplateDesigner.OpenNode(32561)] = 124;
      propStoreAvailable[TemplateDesigner.OpenNode(32041)] = 125;
      propStoreAvailable[TemplateDesigner.OpenNode(33853)] = 126;
      propStoreAvailable[TemplateDesigner.OpenNode(33369)] = 127;
      propStoreAvailable[TemplateDesigner.OpenNode(31691)] = 128;
      propStoreAvailable[TemplateDesigner.OpenNode(31712)] = 129;
      propStoreAvailable[TemplateDesigner.OpenNode(31721)] = 130;
      propStoreAvailable[TemplateDesigner.OpenNode(31790)] = 131;
      propStoreAvailable[TemplateDesigner.OpenNode(31755)] = 132;
      propStoreAvailable[TemplateDesigner.OpenNode(32741)] = 133;
      propStoreAvailable[TemplateDesigner.OpenNode(31775)] = 134;
      propStoreAvailable[TemplateDesigner.OpenNode(32326)] = 135;
      propStoreAvailable[TemplateDesigner.OpenNode(32917)] = 136;
      propStoreAvailable[TemplateDesigner.OpenNode(32434)] = 137;
      propStoreAvailable[TemplateDesigner.OpenNode(31855)] = 138;
      propStoreAvailable[TemplateDesigner.OpenNode(32610)] = 139;
      // The argument 31129 was already used for 13. If equal arguments give equal strings, this
      // write moves that key from 13 to 140, and since no other statement writes 13, a lookup
      // never returns 13.
      propStoreAvailable[TemplateDesigner.OpenNode(31129)] = 140;
      propStoreAvailable[TemplateDesigner.OpenNode(32834)] = 141;
      propStoreAvailable[TemplateDesigner.OpenNode(32283)] = 142;
      propStoreAvailable[TemplateDesigner.OpenNode(32760)] = 143;
      propStoreAvailable[TemplateDesigner.OpenNode(32677)] = 144;
      propStoreAvailable[TemplateDesigner.OpenNode(32811)] = 145;
      propStoreAvailable[TemplateDesigner.OpenNode(32890)] = 146;
      propStoreAvailable[TemplateDesigner.OpenNode(32240)] = 147;
      propStoreAvailable[TemplateDesigner.OpenNode(32631)] = 148;
      propStoreAvailable[TemplateDesigner.OpenNode(32022)] = 149;
      propStoreAvailable[TemplateDesigner.OpenNode(31993)] = 150;
      propStoreAvailable[TemplateDesigner.OpenNode(32352)] = 151;
      propStoreAvailable[TemplateDesigner.OpenNode(32587)] = 152;
      propStoreAvailable[TemplateDesigner.OpenNode(32488)] = 153;
      propStoreAvailable[TemplateDesigner.OpenNode(32135)] = 154;
      propStoreAvailable[TemplateDesigner.OpenNode(32707)] = 155;
      propStoreAvailable[TemplateDesigner.OpenNode(32662)] = 156;
      propStoreAvailable[TemplateDesigner.OpenNode(32784)] = 157;
      propStoreAvailable[TemplateDesigner.OpenNode(32204)] = 158;
      // Values follow statement position, not the OpenNode argument. Inserting or removing a
      // statement anywhere above therefore shifts the integer that every later key maps to by one,
      // even when the keys themselves are unchanged.
      propStoreAvailable[TemplateDesigner.OpenNode(32991)] = 159;
      propStoreAvailable[TemplateDesigner.OpenNode(32936)] = 160;
      propStoreAvailable[TemplateDesigner.OpenNode(32949)] = 161;
      propStoreAvailable[TemplateDesigner.OpenNode(33015)] = 162;
      propStoreAvailable[TemplateDesigner.OpenNode(32972)] = 163;
      propStoreAvailable[TemplateDesigner.OpenNode(33004)] = 164;
      propStoreAvailable[TemplateDesigner.OpenNode(32429)] = 165;
      propStoreAvailable[TemplateDesigner.OpenNode(33028)] = 166;
      propStoreAvailable[TemplateDesigner.OpenNode(33100)] = 167;
      propStoreAvailable[TemplateDesigner.OpenNode(33045)] = 168;
      propStoreAvailable[TemplateDesigner.OpenNode(33058)] = 169;
      propStoreAvailable[TemplateDesigner.OpenNode(33081)] = 170;
      propStoreAvailable[TemplateDesigner.OpenNode(33168)] = 171;
      propStoreAvailable[TemplateDesigner.OpenNode(33113)] = 172;
      propStoreAvailable[TemplateDesigner.OpenNode(33126)] = 173;
      propStoreAvailable[TemplateDesigner.OpenNode(33149)] = 174;
      propStoreAvailable[TemplateDesigner.OpenNode(32655)] = 175;
      propStoreAvailable[TemplateDesigner.OpenNode(33181)] = 176;
      propStoreAvailable[TemplateDesigner.OpenNode(33249)] = 177;
      propStoreAvailable[TemplateDesigner.OpenNode(33194)] = 178;
      propStoreAvailable[TemplateDesigner.OpenNode(33207)] = 179;
      propStoreAvailable[TemplateDesigner.OpenNode(33262)] = 180;
      propStoreAvailable[TemplateDesigner.OpenNode(33230)] = 181;
      propStoreAvailable[TemplateDesigner.OpenNode(32873)] = 182;
      propStoreAvailable[TemplateDesigner.OpenNode(32470)] = 183;
      propStoreAvailable[TemplateDesigner.OpenNode(33343)] = 184;
      propStoreAvailable[TemplateDesigner.OpenNode(33288)] = 185;
      propStoreAvailable[TemplateDesigner.OpenNode(33301)] = 186;
      propStoreAvailable[TemplateDesigner.OpenNode(33324)] = 187;
      propStoreAvailable[TemplateDesigner.OpenNode(33356)] = 188;
      propStoreAvailable[TemplateDesigner.OpenNode(32696)] = 189;
      propStoreAvailable[TemplateDesigner.OpenNode(32566)] = 190;
      propStoreAvailable[TemplateDesigner.OpenNode(33456)] = 191;
      propStoreAvailable[TemplateDesigner.OpenNode(33401)] = 192;
      propStoreAvailable[TemplateDesigner.OpenNode(33414)] = 193;
      propStoreAvailable[TemplateDesigner.OpenNode(33480)] = 194;
      propStoreAvailable[TemplateDesigner.OpenNode(33437)] = 195;
      propStoreAvailable[TemplateDesigner.OpenNode(33469)] = 196;
      propStoreAvailable[TemplateDesigner.OpenNode(32513)] = 197;
      propStoreAvailable[TemplateDesigner.OpenNode(33493)] = 198;
      propStoreAvailable[TemplateDesigner.OpenNode(33565)] = 199;
      propStoreAvailable[TemplateDesigner.OpenNode(33510)] = 200;
      propStoreAvailable[TemplateDesigner.OpenNode(33523)] = 201;
      propStoreAvailable[TemplateDesigner.OpenNode(33546)] = 202;
      propStoreAvailable[TemplateDesigner.OpenNode(33633)] = 203;
      propStoreAvailable[TemplateDesigner.OpenNode(33578)] = 204;
      propStoreAvailable[TemplateDesigner.OpenNode(33591)] = 205;
      propStoreAvailable[TemplateDesigner.OpenNode(33614)] = 206;
      propStoreAvailable[TemplateDesigner.OpenNode(32866)] = 207;
      propStoreAvailable[TemplateDesigner.OpenNode(33646)] = 208;
      propStoreAvailable[TemplateDesigner.OpenNode(33714)] = 209;
      propStoreAvailable[TemplateDesigner.OpenNode(33659)] = 210;
      propStoreAvailable[TemplateDesigner.OpenNode(33672)] = 211;
      propStoreAvailable[TemplateDesigner.OpenNode(33727)] = 212;
      propStoreAvailable[TemplateDesigner.OpenNode(33695)] = 213;
      propStoreAvailable[TemplateDesigner.OpenNode(32728)] = 214;
      propStoreAvailable[TemplateDesigner.OpenNode(32548)] = 215;
      propStoreAvailable[TemplateDesigner.OpenNode(33808)] = 216;
      propStoreAvailable[TemplateDesigner.OpenNode(33753)] = 217;
      propStoreAvailable[TemplateDesigner.OpenNode(33766)] = 218;
      propStoreAvailable[TemplateDesigner.OpenNode(33789)] = 219;
      propStoreAvailable[TemplateDesigner.OpenNode(33821)] = 220;
      propStoreAvailable[TemplateDesigner.OpenNode(32773)] = 221;
      // The last statement writes 222, so 222 is the largest value in the table. With no key
      // collisions the table would hold 223 entries, and each write that reuses an existing key
      // lowers that count by one. Count is therefore below 223 whenever OpenNode returns a string
      // it has already returned during this method.
      propStoreAvailable[TemplateDesigner.OpenNode(33834)] = 222;
    }
  }
}
