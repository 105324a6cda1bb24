/*
 * Builds a static lookup from strings to int positions 0 through 222, where each key is whatever
 * AspectEventArgs.AddConnection returns for a fixed integer argument. The table lives in a single
 * static field that stays null until ClearServer runs. Each run replaces the field with a newly
 * allocated dictionary and fills it in a fixed order, so a key's value is its position in that
 * order. Entries are written through the indexer, so an argument that yields an already stored key
 * overwrites its earlier value instead of raising an error.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
  /// <summary>
  /// The lookup table below is static, so one table is shared by every instance of this class
  /// rather than being built per instance.
  /// </summary>
  internal class EmulatorOptions : ControlList
  {
    /// <summary>
    /// Maps each key string to the position at which ClearServer wrote it, counting from 0. Because
    /// it is null until ClearServer first runs, any lookup before that throws
    /// NullReferenceException.
    /// </summary>
    private static Dictionary<string, int> pathCache; 
    /// <summary>
    /// Rebuilds the table from scratch instead of emptying it in place. A new Dictionary replaces
    /// the field, so code that still holds the previous instance keeps seeing its old contents, and
    /// each call costs all of the AddConnection calls again.
    /// </summary>
    private static void ClearServer()
      {
        // The field is assigned before any entry is added, so for the whole time this method runs
        // the field refers to a partly filled table. Moving the assignment after the fill would
        // change that.
        pathCache = new Dictionary<string, int>();
        // The value written here is the line's position in the sequence, not anything taken from
        // the argument. For example, argument 30922 gives value 0, and the next line, with
        // argument 30933, gives 1. The indexer is used instead of Add, so a repeated key replaces
        // the stored value rather than throwing ArgumentException. A null key from AddConnection
        // would still throw ArgumentNullException.
        pathCache[AspectEventArgs.AddConnection(30922)] = 0;
        pathCache[AspectEventArgs.AddConnection(30933)] = 1;
        pathCache[AspectEventArgs.AddConnection(30946)] = 2;
        pathCache[AspectEventArgs.AddConnection(30963)] = 3;
        pathCache[AspectEventArgs.AddConnection(30984)] = 4;
        pathCache[AspectEventArgs.AddConnection(30997)] = 5;
        pathCache[AspectEventArgs.AddConnection(31012)] = 6;
        pathCache[AspectEventArgs.AddConnection(31807)] = 7;
        pathCache[AspectEventArgs.AddConnection(31052)] = 8;
        pathCache[AspectEventArgs.AddConnection(31071)] = 9;
        pathCache[AspectEventArgs.AddConnection(31092)] = 10;
        pathCache[AspectEventArgs.AddConnection(31109)] = 11;
        pathCache[AspectEventArgs.AddConnection(31118)] = 12;
        pathCache[AspectEventArgs.AddConnection(31129)] = 13;
        pathCache[AspectEventArgs.AddConnection(31142)] = 14;
        pathCache[AspectEventArgs.AddConnection(31155)] = 15;
        pathCache[AspectEventArgs.AddConnection(31166)] = 16;
        pathCache[AspectEventArgs.AddConnection(31175)] = 17;
        pathCache[AspectEventArgs.AddConnection(31182)] = 18;
        pathCache[AspectEventArgs.AddConnection(31189)] = 19;
        pathCache[AspectEventArgs.AddConnection(31200)] = 20;
        pathCache[AspectEventArgs.AddConnection(31209)] = 21;
        pathCache[AspectEventArgs.AddConnection(31218)] = 22;
        pathCache[AspectEventArgs.AddConnection(31225)] = 23;
        pathCache[AspectEventArgs.AddConnection(31236)] = 24;
        pathCache[AspectEventArgs.AddConnection(31247)] = 25;
        pathCache[AspectEventArgs.AddConnection(31256)] = 26;
        pathCache[AspectEventArgs.AddConnection(31267)] = 27;
        pathCache[AspectEventArgs.AddConnection(31286)] = 28;
        pathCache[AspectEventArgs.AddConnection(31295)] = 29;
        pathCache[AspectEventArgs.AddConnection(31306)] = 30;
        pathCache[AspectEventArgs.AddConnection(31321)] = 31;
        pathCache[AspectEventArgs.AddConnection(31338)] = 32;
        pathCache[AspectEventArgs.AddConnection(31343)] = 33;
        pathCache[AspectEventArgs.AddConnection(31346)] = 34;
        pathCache[AspectEventArgs.AddConnection(31349)] = 35;
        pathCache[AspectEventArgs.AddConnection(31352)] = 36;
        pathCache[AspectEventArgs.AddConnection(31355)] = 37;
        pathCache[AspectEventArgs.AddConnection(31358)] = 38;
        pathCache[AspectEventArgs.AddConnection(31361)] = 39;
        pathCache[AspectEventArgs.AddConnection(166)] = 40;
        pathCache[AspectEventArgs.AddConnection(31364)] = 41;
        pathCache[AspectEventArgs.AddConnection(31367)] = 42;
        pathCache[AspectEventArgs.AddConnection(31370)] = 43;
        pathCache[AspectEventArgs.AddConnection(31373)] = 44;
        pathCache[AspectEventArgs.AddConnection(31376)] = 45;
        pathCache[AspectEventArgs.AddConnection(31379)] = 46;
        pathCache[AspectEventArgs.AddConnection(31382)] = 47;
        pathCache[AspectEventArgs.AddConnection(31385)] = 48;
        pathCache[AspectEventArgs.AddConnection(31388)] = 49;
        pathCache[AspectEventArgs.AddConnection(31391)] = 50;
        pathCache[AspectEventArgs.AddConnection(31394)] = 51;
        pathCache[AspectEventArgs.AddConnection(31397)] = 52;
        pathCache[AspectEventArgs.AddConnection(31400)] = 53;
        pathCache[AspectEventArgs.AddConnection(163)] = 54;
        pathCache[AspectEventArgs.AddConnection(31403)] = 55;
        pathCache[AspectEventArgs.AddConnection(31406)] = 56;
        pathCache[AspectEventArgs.AddConnection(31409)] = 57;
        pathCache[AspectEventArgs.AddConnection(31412)] = 58;
        pathCache[AspectEventArgs.AddConnection(31415)] = 59;
        pathCache[AspectEventArgs.AddConnection(31438)] = 60;
        pathCache[AspectEventArgs.AddConnection(31457)] = 61;
        pathCache[AspectEventArgs.AddConnection(31482)] = 62;
        pathCache[AspectEventArgs.AddConnection(31505)] = 63;
        pathCache[AspectEventArgs.AddConnection(32229)] = 64;
        pathCache[AspectEventArgs.AddConnection(31545)] = 65;
        pathCache[AspectEventArgs.AddConnection(31548)] = 66;
        pathCache[AspectEventArgs.AddConnection(31551)] = 67;
        pathCache[AspectEventArgs.AddConnection(31554)] = 68;
        pathCache[AspectEventArgs.AddConnection(31557)] = 69;
        pathCache[AspectEventArgs.AddConnection(31560)] = 70;
        pathCache[AspectEventArgs.AddConnection(31563)] = 71;
        pathCache[AspectEventArgs.AddConnection(31566)] = 72;
        pathCache[AspectEventArgs.AddConnection(31569)] = 73;
        pathCache[AspectEventArgs.AddConnection(31572)] = 74;
        pathCache[AspectEventArgs.AddConnection(31575)] = 75;
        pathCache[AspectEventArgs.AddConnection(31578)] = 76;
        pathCache[AspectEventArgs.AddConnection(31581)] = 77;
        pathCache[AspectEventArgs.AddConnection(31584)] = 78;
        pathCache[AspectEventArgs.AddConnection(31587)] = 79;
        pathCache[AspectEventArgs.AddConnection(31590)] = 80;
        pathCache[AspectEventArgs.AddConnection(31593)] = 81;
        pathCache[AspectEventArgs.AddConnection(31596)] = 82;
        pathCache[AspectEventArgs.AddConnection(31599)] = 83;
        pathCache[AspectEventArgs.AddConnection(31602)] = 84;
        pathCache[AspectEventArgs.AddConnection(31605)] = 85;
        pathCache[AspectEventArgs.AddConnection(31608)] = 86;
        pathCache[AspectEventArgs.AddConnection(31611)] = 87;
        pathCache[AspectEventArgs.AddConnection(31614)] = 88;
        pathCache[AspectEventArgs.AddConnection(31617)] = 89;
        pathCache[AspectEventArgs.AddConnection(31620)] = 90;
        pathCache[AspectEventArgs.AddConnection(31623)] = 91;
        pathCache[AspectEventArgs.AddConnection(31642)] = 92;
        pathCache[AspectEventArgs.AddConnection(31649)] = 93;
        pathCache[AspectEventArgs.AddConnection(31670)] = 94;
        // Argument 32041 appears here for the first time, at position 95. It recurs at positions
        // 97, 109, 111, 112, 117 and 125. If AddConnection returns the same string for the same
        // argument, each repeat overwrites this entry, so that key ends up mapped to 125, and 95,
        // 97, 109, 111, 112 and 117 end up as the value of no key.
        pathCache[AspectEventArgs.AddConnection(32041)] = 95;
        pathCache[AspectEventArgs.AddConnection(38015)] = 96;
        // This is the second write for argument 32041. Under the same condition, it replaces value
        // 95 with 97, and later lines replace it again.
        pathCache[AspectEventArgs.AddConnection(32041)] = 97;
        pathCache[AspectEventArgs.AddConnection(32054)] = 98;
        pathCache[AspectEventArgs.AddConnection(31762)] = 99;
        pathCache[AspectEventArgs.AddConnection(32083)] = 100;
        pathCache[AspectEventArgs.AddConnection(32164)] = 101;
        pathCache[AspectEventArgs.AddConnection(31961)] = 102;
        pathCache[AspectEventArgs.AddConnection(31974)] = 103;
        pathCache[AspectEventArgs.AddConnection(32251)] = 104;
        pathCache[AspectEventArgs.AddConnection(32181)] = 105;
        pathCache[AspectEventArgs.AddConnection(33275)] = 106;
        pathCache[AspectEventArgs.AddConnection(31882)] = 107;
        pathCache[AspectEventArgs.AddConnection(32483)] = 108;
        // Argument 32041 is written again here with value 109. This only changes the stored value
        // if the key matches the earlier writes, and it still is not the final one.
        pathCache[AspectEventArgs.AddConnection(32041)] = 109;
        pathCache[AspectEventArgs.AddConnection(33388)] = 110;
        pathCache[AspectEventArgs.AddConnection(32041)] = 111;
        pathCache[AspectEventArgs.AddConnection(32041)] = 112;
        pathCache[AspectEventArgs.AddConnection(31526)] = 113;
        pathCache[AspectEventArgs.AddConnection(31031)] = 114;
        pathCache[AspectEventArgs.AddConnection(31830)] = 115;
        pathCache[AspectEventArgs.AddConnection(32108)] = 116;
        // Another repeat of argument 32041, this time with value 117. The write at position 125
        // further down replaces it again.
        pathCache[AspectEventArgs.AddConnection(32041)] = 117;
        pathCache[AspectEventArgs.AddConnection(31948)] = 118;
        pathCache[AspectEventArgs.AddConnection(32416)] = 119;
        pathCache[AspectEventArgs.AddConnection(32272)] = 120;
        pathCache[AspectEventArgs.AddConnection(32636)] = 121;
        pathCache[AspectEventArgs.AddConnection(33740)] = 122;
        pathCache[AspectEventArgs.AddConnection(31909)] = 123;
        pathCache[AspectEventArgs.AddConnection(32561)] = 124;
        // This is the last write for argument 32041. If equal arguments give equal keys, its final
        // value is 125.
        pathCache[AspectEventArgs.AddConnection(32041)] = 125;
        pathCache[AspectEventArgs.AddConnection(33853)] = 126;
        pathCache[AspectEventArgs.AddConnection(33369)] = 127;
        pathCache[AspectEventArgs.AddConnection(31691)] = 128;
        pathCache[AspectEventArgs.AddConnection(31712)] = 129;
        pathCache[AspectEventArgs.AddConnection(31721)] = 130;
        pathCache[AspectEventArgs.AddConnection(31790)] = 131;
        pathCache[AspectEventArgs.AddConnection(31755)] = 132;
        pathCache[AspectEventArgs.AddConnection(32741)] = 133;
        pathCache[AspectEventArgs.AddConnection(31775)] = 134;
        pathCache[AspectEventArgs.AddConnection(32326)] = 135;
        pathCache[AspectEventArgs.AddConnection(32917)] = 136;
        pathCache[AspectEventArgs.AddConnection(32434)] = 137;
        pathCache[AspectEventArgs.AddConnection(31855)] = 138;
        pathCache[AspectEventArgs.AddConnection(32610)] = 139;
        // Argument 31129 was already written at position 13. If AddConnection yields the same key
        // for it, this write replaces 13 with 140, and 13 ends up as no key's value.
        pathCache[AspectEventArgs.AddConnection(31129)] = 140;
        pathCache[AspectEventArgs.AddConnection(32834)] = 141;
        pathCache[AspectEventArgs.AddConnection(32283)] = 142;
        pathCache[AspectEventArgs.AddConnection(32760)] = 143;
        pathCache[AspectEventArgs.AddConnection(32677)] = 144;
        pathCache[AspectEventArgs.AddConnection(32811)] = 145;
        pathCache[AspectEventArgs.AddConnection(32890)] = 146;
        pathCache[AspectEventArgs.AddConnection(32240)] = 147;
        pathCache[AspectEventArgs.AddConnection(32631)] = 148;
        pathCache[AspectEventArgs.AddConnection(32022)] = 149;
        pathCache[AspectEventArgs.AddConnection(31993)] = 150;
        pathCache[AspectEventArgs.AddConnection(32352)] = 151;
        pathCache[AspectEventArgs.AddConnection(32587)] = 152;
        pathCache[AspectEventArgs.AddConnection(32488)] = 153;
        pathCache[AspectEventArgs.AddConnection(32135)] = 154;
        pathCache[AspectEventArgs.AddConnection(32707)] = 155;
        pathCache[AspectEventArgs.AddConnection(32662)] = 156;
        pathCache[AspectEventArgs.AddConnection(32784)] = 157;
        pathCache[AspectEventArgs.AddConnection(32204)] = 158;
        pathCache[AspectEventArgs.AddConnection(32991)] = 159;
        pathCache[AspectEventArgs.AddConnection(32936)] = 160;
        pathCache[AspectEventArgs.AddConnection(32949)] = 161;
        pathCache[AspectEventArgs.AddConnection(33015)] = 162;
        pathCache[AspectEventArgs.AddConnection(32972)] = 163;
        pathCache[AspectEventArgs.AddConnection(33004)] = 164;
        pathCache[AspectEventArgs.AddConnection(32429)] = 165;
        pathCache[AspectEventArgs.AddConnection(33028)] = 166;
        pathCache[AspectEventArgs.AddConnection(33100)] = 167;
        pathCache[AspectEventArgs.AddConnection(33045)] = 168;
        pathCache[AspectEventArgs.AddConnection(33058)] = 169;
        pathCache[AspectEventArgs.AddConnection(33081)] = 170;
        pathCache[AspectEventArgs.AddConnection(33168)] = 171;
        pathCache[AspectEventArgs.AddConnection(33113)] = 172;
        pathCache[AspectEventArgs.AddConnection(33126)] = 173;
        pathCache[AspectEventArgs.AddConnection(33149)] = 174;
        pathCache[AspectEventArgs.AddConnection(32655)] = 175;
        pathCache[AspectEventArgs.AddConnection(33181)] = 176;
        pathCache[AspectEventArgs.AddConnection(33249)] = 177;
        pathCache[AspectEventArgs.AddConnection(33194)] = 178;
        pathCache[AspectEventArgs.AddConnection(33207)] = 179;
        pathCache[AspectEventArgs.AddConnection(33262)] = 180;
        pathCache[AspectEventArgs.AddConnection(33230)] = 181;
        pathCache[AspectEventArgs.AddConnection(32873)] = 182;
        pathCache[AspectEventArgs.AddConnection(32470)] = 183;
        pathCache[AspectEventArgs.AddConnection(33343)] = 184;
        pathCache[AspectEventArgs.AddConnection(33288)] = 185;
        pathCache[AspectEventArgs.AddConnection(33301)] = 186;
        pathCache[AspectEventArgs.AddConnection(33324)] = 187;
        pathCache[AspectEventArgs.AddConnection(33356)] = 188;
        pathCache[AspectEventArgs.AddConnection(32696)] = 189;
        pathCache[AspectEventArgs.AddConnection(32566)] = 190;
        pathCache[AspectEventArgs.AddConnection(33456)] = 191;
        pathCache[AspectEventArgs.AddConnection(33401)] = 192;
        pathCache[AspectEventArgs.AddConnection(33414)] = 193;
        pathCache[AspectEventArgs.AddConnection(33480)] = 194;
        pathCache[AspectEventArgs.AddConnection(33437)] = 195;
        pathCache[AspectEventArgs.AddConnection(33469)] = 196;
        pathCache[AspectEventArgs.AddConnection(32513)] = 197;
        pathCache[AspectEventArgs.AddConnection(33493)] = 198;
        pathCache[AspectEventArgs.AddConnection(33565)] = 199;
        pathCache[AspectEventArgs.AddConnection(33510)] = 200;
        pathCache[AspectEventArgs.AddConnection(33523)] = 201;
        pathCache[AspectEventArgs.AddConnection(33546)] = 202;
        pathCache[AspectEventArgs.AddConnection(33633)] = 203;
        pathCache[AspectEventArgs.AddConnection(33578)] = 204;
        pathCache[AspectEventArgs.AddConnection(33591)] = 205;
        pathCache[AspectEventArgs.AddConnection(33614)] = 206;
        pathCache[AspectEventArgs.AddConnection(32866)] = 207;
        pathCache[AspectEventArgs.AddConnection(33646)] = 208;
        pathCache[AspectEventArgs.AddConnection(33714)] = 209;
        pathCache[AspectEventArgs.AddConnection(33659)] = 210;
        pathCache[AspectEventArgs.AddConnection(33672)] = 211;
        pathCache[AspectEventArgs.AddConnection(33727)] = 212;
        pathCache[AspectEventArgs.AddConnection(33695)] = 213;
        pathCache[AspectEventArgs.AddConnection(32728)] = 214;
        pathCache[AspectEventArgs.AddConnection(32548)] = 215;
        pathCache[AspectEventArgs.AddConnection(33808)] = 216;
        pathCache[AspectEventArgs.AddConnection(33753)] = 217;
        pathCache[AspectEventArgs.AddConnection(33766)] = 218;
        pathCache[AspectEventArgs.AddConnection(33789)] = 219;
        pathCache[AspectEventArgs.AddConnection(33821)] = 220;
        pathCache[AspectEventArgs.AddConnection(32773)] = 221;
        // This is the 223rd and final assignment, so values run from 0 to 222, and code using a
        // value as an index must allow for that range. If equal arguments give equal keys, the
        // seven writes for 32041 and the two for 31129 collapse to one key each, leaving at most
        // 216 keys. In that case Count is below 223 and some positions in the range have no key.
        pathCache[AspectEventArgs.AddConnection(33834)] = 222;
      }
  }
}
