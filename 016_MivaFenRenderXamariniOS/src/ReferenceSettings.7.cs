/*
 * Builds a static lookup from strings to small integer indices. PrintDevice replaces the shared
 * pathSet field with a new dictionary and fills it one line at a time. Each key is the string that
 * ToolbarService.NavigateProcess returns for an integer argument, and each value is that line's
 * position in the sequence, from 0 to 222. Other code in the class can then turn one of these
 * strings into its index with a single dictionary lookup. Entries are written with the indexer, so
 * a key produced more than once keeps only its last index, and the order of the lines decides the
 * final table.
 */
using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;
using MivaFen.Annotations;
using MivaFen.Actions;
using MivaFen.Forms;

namespace MivaFen.Render.Xamarin.iOS
{
  internal partial class ReferenceSettings : ResourceStack
  {
    /// <summary>
    /// Because the method is static and takes no arguments, the table it builds is shared by every
    /// ReferenceSettings instance. Calling it again builds a new table rather than adding to the
    /// old one. Code that kept a reference to the previous dictionary still sees that old object,
    /// not the new one.
    /// </summary>
    static void PrintDevice()
    {
      // The new dictionary uses the default string equality, so keys match by exact,
      // case-sensitive content. It is assigned to pathSet before any entry is added, so the field
      // points at the table while it is still being filled, not only after the last line.
      pathSet = new Dictionary<string, int>();
      // Each line stores its sequence number under the string produced for its argument. The
      // indexer adds a new key or overwrites an existing one and does not throw on a duplicate,
      // unlike Add. A null return from NavigateProcess would make this assignment throw
      // ArgumentNullException and stop the build, leaving every later entry unwritten.
      pathSet[ToolbarService.NavigateProcess(30922)] = 0;
      pathSet[ToolbarService.NavigateProcess(30933)] = 1;
      pathSet[ToolbarService.NavigateProcess(30946)] = 2;
      pathSet[ToolbarService.NavigateProcess(30963)] = 3;
      pathSet[ToolbarService.NavigateProcess(30984)] = 4;
      pathSet[ToolbarService.NavigateProcess(30997)] = 5;
      pathSet[ToolbarService.NavigateProcess(31012)] = 6;
      // Values do not follow argument size: 31807 gets 7 here, while the lines on either side pass
      // 31012 and 31052. A key's index is fixed by its line's position in the list, so moving a
      // line changes the index that string maps to.
      pathSet[ToolbarService.NavigateProcess(31807)] = 7;
      pathSet[ToolbarService.NavigateProcess(31052)] = 8;
      pathSet[ToolbarService.NavigateProcess(31071)] = 9;
      pathSet[ToolbarService.NavigateProcess(31092)] = 10;
      pathSet[ToolbarService.NavigateProcess(31109)] = 11;
      pathSet[ToolbarService.NavigateProcess(31118)] = 12;
      pathSet[ToolbarService.NavigateProcess(31129)] = 13;
      pathSet[ToolbarService.NavigateProcess(31142)] = 14;
      pathSet[ToolbarService.NavigateProcess(31155)] = 15;
      pathSet[ToolbarService.NavigateProcess(31166)] = 16;
      pathSet[ToolbarService.NavigateProcess(31175)] = 17;
      pathSet[ToolbarService.NavigateProcess(31182)] = 18;
      pathSet[ToolbarService.NavigateProcess(31189)] = 19;
      pathSet[ToolbarService.NavigateProcess(31200)] = 20;
      pathSet[ToolbarService.NavigateProcess(31209)] = 21;
      pathSet[ToolbarService.NavigateProcess(31218)] = 22;
      pathSet[ToolbarService.NavigateProcess(31225)] = 23;
      pathSet[ToolbarService.NavigateProcess(31236)] = 24;
      pathSet[ToolbarService.NavigateProcess(31247)] = 25;
      pathSet[ToolbarService.NavigateProcess(31256)] = 26;
      pathSet[ToolbarService.NavigateProcess(31267)] = 27;
      pathSet[ToolbarService.NavigateProcess(31286)] = 28;
      pathSet[ToolbarService.NavigateProcess(31295)] = 29;
      pathSet[ToolbarService.NavigateProcess(31306)] = 30;
      pathSet[ToolbarService.NavigateProcess(31321)] = 31;
      pathSet[ToolbarService.NavigateProcess(31338)] = 32;
      // From here to value 53, the arguments mostly rise by 3 per line (31343, 31346, 31349, up to
      // 31400) while the values rise by 1. That pattern is broken by 166 for value 40. Nothing in
      // the code relies on the spacing of the arguments.
      pathSet[ToolbarService.NavigateProcess(31343)] = 33;
      pathSet[ToolbarService.NavigateProcess(31346)] = 34;
      pathSet[ToolbarService.NavigateProcess(31349)] = 35;
      pathSet[ToolbarService.NavigateProcess(31352)] = 36;
      pathSet[ToolbarService.NavigateProcess(31355)] = 37;
      pathSet[ToolbarService.NavigateProcess(31358)] = 38;
      pathSet[ToolbarService.NavigateProcess(31361)] = 39;
      // The small argument 166 receives 40 only because of where its line sits. The same holds for
      // 163, which receives 54 further down.
      pathSet[ToolbarService.NavigateProcess(166)] = 40;
      pathSet[ToolbarService.NavigateProcess(31364)] = 41;
      pathSet[ToolbarService.NavigateProcess(31367)] = 42;
      pathSet[ToolbarService.NavigateProcess(31370)] = 43;
      pathSet[ToolbarService.NavigateProcess(31373)] = 44;
      pathSet[ToolbarService.NavigateProcess(31376)] = 45;
      pathSet[ToolbarService.NavigateProcess(31379)] = 46;
      pathSet[ToolbarService.NavigateProcess(31382)] = 47;
      pathSet[ToolbarService.NavigateProcess(31385)] = 48;
      pathSet[ToolbarService.NavigateProcess(31388)] = 49;
      pathSet[ToolbarService.NavigateProcess(31391)] = 50;
      pathSet[ToolbarService.NavigateProcess(31394)] = 51;
      pathSet[ToolbarService.NavigateProcess(31397)] = 52;
      pathSet[ToolbarService.NavigateProcess(31400)] = 53;
      pathSet[ToolbarService.NavigateProcess(163)] = 54;
      pathSet[ToolbarService.NavigateProcess(31403)] = 55;
      pathSet[ToolbarService.NavigateProcess(31406)] = 56;
      pathSet[ToolbarService.NavigateProcess(31409)] = 57;
      pathSet[ToolbarService.NavigateProcess(31412)] = 58;
      pathSet[ToolbarService.NavigateProcess(31415)] = 59;
      pathSet[ToolbarService.NavigateProcess(31438)] = 60;
      pathSet[ToolbarService.NavigateProcess(31457)] = 61;
      pathSet[ToolbarService.NavigateProcess(31482)] = 62;
      pathSet[ToolbarService.NavigateProcess(31505)] = 63;
      // Argument 32229 takes 64 between 31505 and 31545. A second run of arguments spaced by 3
      // then starts on the next line (31545, 31548, up to 31623 for values 65 to 91). Again, the
      // value comes from the line's position alone.
      pathSet[ToolbarService.NavigateProcess(32229)] = 64;
      pathSet[ToolbarService.NavigateProcess(31545)] = 65;
      pathSet[ToolbarService.NavigateProcess(31548)] = 66;
      pathSet[ToolbarService.NavigateProcess(31551)] = 67;
      pathSet[ToolbarService.NavigateProcess(31554)] = 68;
      pathSet[ToolbarService.NavigateProcess(31557)] = 69;
      pathSet[ToolbarService.NavigateProcess(31560)] = 70;
      pathSet[ToolbarService.NavigateProcess(31563)] = 71;
      pathSet[ToolbarService.NavigateProcess(31566)] = 72;
      pathSet[ToolbarService.NavigateProcess(31569)] = 73;
      pathSet[ToolbarService.NavigateProcess(31572)] = 74;
      pathSet[ToolbarService.NavigateProcess(31575)] = 75;
      pathSet[ToolbarService.NavigateProcess(31578)] = 76;
      pathSet[ToolbarService.NavigateProcess(31581)] = 77;
      pathSet[ToolbarService.NavigateProcess(31584)] = 78;
      pathSet[ToolbarService.NavigateProcess(31587)] = 79;
      pathSet[ToolbarService.NavigateProcess(31590)] = 80;
      pathSet[ToolbarService.NavigateProcess(31593)] = 81;
      pathSet[ToolbarService.NavigateProcess(31596)] = 82;
      pathSet[ToolbarService.NavigateProcess(31599)] = 83;
      pathSet[ToolbarService.NavigateProcess(31602)] = 84;
      pathSet[ToolbarService.NavigateProcess(31605)] = 85;
      pathSet[ToolbarService.NavigateProcess(31608)] = 86;
      pathSet[ToolbarService.NavigateProcess(31611)] = 87;
      pathSet[ToolbarService.NavigateProcess(31614)] = 88;
      pathSet[ToolbarService.NavigateProcess(31617)] = 89;
      pathSet[ToolbarService.NavigateProcess(31620)] = 90;
      pathSet[ToolbarService.NavigateProcess(31623)] = 91;
      pathSet[ToolbarService.NavigateProcess(31642)] = 92;
      pathSet[ToolbarService.NavigateProcess(31649)] = 93;
      pathSet[ToolbarService.NavigateProcess(31670)] = 94;
      // Argument 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125. If
      // NavigateProcess returns the same string for the same argument, each later line overwrites
      // the earlier value. That key then ends up mapped to 125, and none of 95, 97, 109, 111, 112
      // or 117 survive as values.
      pathSet[ToolbarService.NavigateProcess(32041)] = 95;
      // Trace: after this line, the key for 32041 maps to 95 and the key for 38015 maps to 96. The
      // next line rewrites the 32041 key to 97 and leaves the 38015 entry untouched.
      pathSet[ToolbarService.NavigateProcess(38015)] = 96;
      pathSet[ToolbarService.NavigateProcess(32041)] = 97;
      pathSet[ToolbarService.NavigateProcess(32054)] = 98;
      pathSet[ToolbarService.NavigateProcess(31762)] = 99;
      pathSet[ToolbarService.NavigateProcess(32083)] = 100;
      pathSet[ToolbarService.NavigateProcess(32164)] = 101;
      pathSet[ToolbarService.NavigateProcess(31961)] = 102;
      pathSet[ToolbarService.NavigateProcess(31974)] = 103;
      pathSet[ToolbarService.NavigateProcess(32251)] = 104;
      pathSet[ToolbarService.NavigateProcess(32181)] = 105;
      pathSet[ToolbarService.NavigateProcess(33275)] = 106;
      pathSet[ToolbarService.NavigateProcess(31882)] = 107;
      pathSet[ToolbarService.NavigateProcess(32483)] = 108;
      // The 32041 key moves from 97 to 109 here, then to 111 and 112 two lines below. Removing
      // only the final repeat would leave that key on 117, not on 125.
      pathSet[ToolbarService.NavigateProcess(32041)] = 109;
      pathSet[ToolbarService.NavigateProcess(33388)] = 110;
      pathSet[ToolbarService.NavigateProcess(32041)] = 111;
      pathSet[ToolbarService.NavigateProcess(32041)] = 112;
      pathSet[ToolbarService.NavigateProcess(31526)] = 113;
      pathSet[ToolbarService.NavigateProcess(31031)] = 114;
      pathSet[ToolbarService.NavigateProcess(31830)] = 115;
      pathSet[ToolbarService.NavigateProcess(32108)] = 116;
      pathSet[ToolbarService.NavigateProcess(32041)] = 117;
      pathSet[ToolbarService.NavigateProcess(31948)] = 118;
      pathSet[ToolbarService.NavigateProcess(32416)] = 119;
      pathSet[ToolbarService.NavigateProcess(32272)] = 120;
      pathSet[ToolbarService.NavigateProcess(32636)] = 121;
      pathSet[ToolbarService.NavigateProcess(33740)] = 122;
      pathSet[ToolbarService.NavigateProcess(31909)] = 123;
      pathSet[ToolbarService.NavigateProcess(32561)] = 124;
      pathSet[ToolbarService.NavigateProcess(32041)] = 125;
      pathSet[ToolbarService.NavigateProcess(33853)] = 126;
      pathSet[ToolbarService.NavigateProcess(33369)] = 127;
      pathSet[ToolbarService.NavigateProcess(31691)] = 128;
      pathSet[ToolbarService.NavigateProcess(31712)] = 129;
      pathSet[ToolbarService.NavigateProcess(31721)] = 130;
      pathSet[ToolbarService.NavigateProcess(31790)] = 131;
      pathSet[ToolbarService.NavigateProcess(31755)] = 132;
      pathSet[ToolbarService.NavigateProcess(32741)] = 133;
      pathSet[ToolbarService.NavigateProcess(31775)] = 134;
      pathSet[ToolbarService.NavigateProcess(32326)] = 135;
      pathSet[ToolbarService.NavigateProcess(32917)] = 136;
      pathSet[ToolbarService.NavigateProcess(32434)] = 137;
      pathSet[ToolbarService.NavigateProcess(31855)] = 138;
      pathSet[ToolbarService.NavigateProcess(32610)] = 139;
      // Argument 31129 was already used for value 13. With equal arguments giving equal strings,
      // this line replaces 13 with 140 for that key, and 13 is left with no key pointing to it.
      // Swapping this line with the earlier one would leave the key on 13 instead.
      pathSet[ToolbarService.NavigateProcess(31129)] = 140;
      pathSet[ToolbarService.NavigateProcess(32834)] = 141;
      pathSet[ToolbarService.NavigateProcess(32283)] = 142;
      pathSet[ToolbarService.NavigateProcess(32760)] = 143;
      pathSet[ToolbarService.NavigateProcess(32677)] = 144;
      pathSet[ToolbarService.NavigateProcess(32811)] = 145;
      pathSet[ToolbarService.NavigateProcess(32890)] = 146;
      pathSet[ToolbarService.NavigateProcess(32240)] = 147;
      pathSet[ToolbarService.NavigateProcess(32631)] = 148;
      pathSet[ToolbarService.NavigateProcess(32022)] = 149;
      pathSet[ToolbarService.NavigateProcess(31993)] = 150;
      pathSet[ToolbarService.NavigateProcess(32352)] = 151;
      pathSet[ToolbarService.NavigateProcess(32587)] = 152;
      pathSet[ToolbarService.NavigateProcess(32488)] = 153;
      pathSet[ToolbarService.NavigateProcess(32135)] = 154;
      pathSet[ToolbarService.NavigateProcess(32707)] = 155;
      pathSet[ToolbarService.NavigateProcess(32662)] = 156;
      pathSet[ToolbarService.NavigateProcess(32784)] = 157;
      pathSet[ToolbarService.NavigateProcess(32204)] = 158;
      pathSet[ToolbarService.NavigateProcess(32991)] = 159;
      pathSet[ToolbarService.NavigateProcess(32936)] = 160;
      pathSet[ToolbarService.NavigateProcess(32949)] = 161;
      pathSet[ToolbarService.NavigateProcess(33015)] = 162;
      pathSet[ToolbarService.NavigateProcess(32972)] = 163;
      pathSet[ToolbarService.NavigateProcess(33004)] = 164;
      pathSet[ToolbarService.NavigateProcess(32429)] = 165;
      pathSet[ToolbarService.NavigateProcess(33028)] = 166;
      pathSet[ToolbarService.NavigateProcess(33100)] = 167;
      pathSet[ToolbarService.NavigateProcess(33045)] = 168;
      pathSet[ToolbarService.NavigateProcess(33058)] = 169;
      pathSet[ToolbarService.NavigateProcess(33081)] = 170;
      pathSet[ToolbarService.NavigateProcess(33168)] = 171;
      pathSet[ToolbarService.NavigateProcess(33113)] = 172;
      pathSet[ToolbarService.NavigateProcess(33126)] = 173;
      pathSet[ToolbarService.NavigateProcess(33149)] = 174;
      pathSet[ToolbarService.NavigateProcess(32655)] = 175;
      pathSet[ToolbarService.NavigateProcess(33181)] = 176;
      pathSet[ToolbarService.NavigateProcess(33249)] = 177;
      pathSet[ToolbarService.NavigateProcess(33194)] = 178;
      pathSet[ToolbarService.NavigateProcess(33207)] = 179;
      pathSet[ToolbarService.NavigateProcess(33262)] = 180;
      pathSet[ToolbarService.NavigateProcess(33230)] = 181;
      // Values keep rising by 1 per line whatever the argument, so inserting a line anywhere in
      // the list shifts every later index by one. Code that stored an old index would then read a
      // different entry.
      pathSet[ToolbarService.NavigateProcess(32873)] = 182;
      pathSet[ToolbarService.NavigateProcess(32470)] = 183;
      pathSet[ToolbarService.NavigateProcess(33343)] = 184;
      pathSet[ToolbarService.NavigateProcess(33288)] = 185;
      pathSet[ToolbarService.NavigateProcess(33301)] = 186;
      pathSet[ToolbarService.NavigateProcess(33324)] = 187;
      pathSet[ToolbarService.NavigateProcess(33356)] = 188;
      pathSet[ToolbarService.NavigateProcess(32696)] = 189;
      pathSet[ToolbarService.NavigateProcess(32566)] = 190;
      pathSet[ToolbarService.NavigateProcess(33456)] = 191;
      pathSet[ToolbarService.NavigateProcess(33401)] = 192;
      pathSet[ToolbarService.NavigateProcess(33414)] = 193;
      pathSet[ToolbarService.NavigateProcess(33480)] = 194;
      pathSet[ToolbarService.NavigateProcess(33437)] = 195;
      pathSet[ToolbarService.NavigateProcess(33469)] = 196;
      pathSet[ToolbarService.NavigateProcess(32513)] = 197;
      pathSet[ToolbarService.NavigateProcess(33493)] = 198;
      pathSet[ToolbarService.NavigateProcess(33565)] = 199;
      pathSet[ToolbarService.NavigateProcess(33510)] = 200;
      pathSet[ToolbarService.NavigateProcess(33523)] = 201;
      pathSet[ToolbarService.NavigateProcess(33546)] = 202;
      pathSet[ToolbarService.NavigateProcess(33633)] = 203;
      pathSet[ToolbarService.NavigateProcess(33578)] = 204;
      // This is the last entry. The repeated arguments fold into existing keys, so if equal
      // arguments give equal strings the dictionary holds at most 216 entries, although values
      // reach 222. The values therefore do not form a gapless range, and an array sized from Count
      // would be too short to be indexed by every value.
      pathSet[ToolbarService.NavigateProcess(33591)] = 205;
      pathSet[ToolbarService.NavigateProcess(33614)] = 206;
      pathSet[ToolbarService.NavigateProcess(32866)] = 207;
      pathSet[ToolbarService.NavigateProcess(33646)] = 208;
      pathSet[ToolbarService.NavigateProcess(33714)] = 209;
      pathSet[ToolbarService.NavigateProcess(33659)] = 210;
      pathSet[ToolbarService.NavigateProcess(33672)] = 211;
      pathSet[ToolbarService.NavigateProcess(33727)] = 212;
      pathSet[ToolbarService.NavigateProcess(33695)] = 213;
      pathSet[ToolbarService.NavigateProcess(32728)] = 214;
      pathSet[ToolbarService.NavigateProcess(32548)] = 215;
      pathSet[ToolbarService.NavigateProcess(33808)] = 216;
      pathSet[ToolbarService.NavigateProcess(33753)] = 217;
      pathSet[ToolbarService.NavigateProcess(33766)] = 218;
      pathSet[ToolbarService.NavigateProcess(33789)] = 219;
      pathSet[ToolbarService.NavigateProcess(33821)] = 220;
      pathSet[ToolbarService.NavigateProcess(32773)] = 221;
      pathSet[ToolbarService.NavigateProcess(33834)] = 222;
    }
  }
}
