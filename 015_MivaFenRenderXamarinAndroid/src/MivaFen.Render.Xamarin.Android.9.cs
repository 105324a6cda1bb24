/*
 * Builds a shared static lookup from strings to small integers. Each key is the string that
 * OutlineStack.UpdateCondition returns for a numeric argument, and each value is the position of
 * that assignment in the list, from 0 to 222. DisableStub creates a new dictionary in the static
 * field parentCategory and then fills it one entry at a time in a fixed order. Code that reads
 * parentCategory sees the complete table only after DisableStub has run to the end. Before that,
 * it sees whatever the field held earlier.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using System.Collections.Generic;
using MivaFen.Contents;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.StandardFonts;

#pragma warning disable 1591
#pragma warning disable 1570
#pragma warning disable 1574
#pragma warning disable 1584
#pragma warning disable 419
#pragma warning disable 1573

using Android.Text.Style;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net.Wifi;
using Android.Opengl;
using Android.Util;

namespace MivaFen.Render.Xamarin.Android
{
  internal partial class NetworkFactory : ControlSettings
  {
    /// <summary>
    /// Private and static, so only code inside NetworkFactory (in any of its partial parts) can
    /// call it, and it needs no instance. It takes no input and returns nothing. Its only effect is
    /// that parentCategory ends up pointing at a newly built table. Each call repeats all the
    /// UpdateCondition lookups and builds the table again, so calling it once and keeping the
    /// result is cheaper than calling it for every lookup.
    /// </summary>
    private static void DisableStub()
    {
      // Assigning a new Dictionary replaces the old reference instead of clearing it. Entries from
      // an earlier call therefore never mix with the new ones. Code that copied the old reference
      // keeps the old table. The default string comparer is ordinal and case-sensitive, so a
      // lookup must use exactly the string UpdateCondition produced; a key that differs only in
      // letter case finds nothing. Reading a missing key with the indexer throws
      // KeyNotFoundException, while TryGetValue returns false.
      parentCategory = new Dictionary<string, int>(); 

      // Each line follows the same pattern: get a key string by calling UpdateCondition with a
      // literal argument, then store the next integer under it. For example, after this line,
      // looking up the string returned for 30922 gives 0. The indexer assignment adds a new entry,
      // or replaces the value of an existing one, instead of throwing as Add would. So when two
      // calls return equal strings, the later line's value is the one that remains.
      parentCategory[OutlineStack.UpdateCondition(30922)] = 0;
      parentCategory[OutlineStack.UpdateCondition(30933)] = 1;
      parentCategory[OutlineStack.UpdateCondition(30946)] = 2;
      parentCategory[OutlineStack.UpdateCondition(30963)] = 3;
      parentCategory[OutlineStack.UpdateCondition(30984)] = 4;
      parentCategory[OutlineStack.UpdateCondition(30997)] = 5;
      parentCategory[OutlineStack.UpdateCondition(31012)] = 6;
      // The arguments do not have to increase from line to line. Only the written integer on the
      // right decides the value a key maps to, whatever argument is passed on the left.
      parentCategory[OutlineStack.UpdateCondition(31807)] = 7;
      parentCategory[OutlineStack.UpdateCondition(31052)] = 8;
      parentCategory[OutlineStack.UpdateCondition(31071)] = 9;
      parentCategory[OutlineStack.UpdateCondition(31092)] = 10;
      parentCategory[OutlineStack.UpdateCondition(31109)] = 11;
      parentCategory[OutlineStack.UpdateCondition(31118)] = 12;
      parentCategory[OutlineStack.UpdateCondition(31129)] = 13;
      parentCategory[OutlineStack.UpdateCondition(31142)] = 14;
      parentCategory[OutlineStack.UpdateCondition(31155)] = 15;
      parentCategory[OutlineStack.UpdateCondition(31166)] = 16;
      parentCategory[OutlineStack.UpdateCondition(31175)] = 17;
      parentCategory[OutlineStack.UpdateCondition(31182)] = 18;
      parentCategory[OutlineStack.UpdateCondition(31189)] = 19;
      // The values are literals, not computed from the line's position. Inserting a line in the
      // middle means renumbering every line after it by hand. Otherwise two keys share a value, or
      // a value is skipped, and readers expecting consecutive numbers get shifted results.
      parentCategory[OutlineStack.UpdateCondition(31200)] = 20;
      parentCategory[OutlineStack.UpdateCondition(31209)] = 21;
      parentCategory[OutlineStack.UpdateCondition(31218)] = 22;
      parentCategory[OutlineStack.UpdateCondition(31225)] = 23;
      parentCategory[OutlineStack.UpdateCondition(31236)] = 24;
      parentCategory[OutlineStack.UpdateCondition(31247)] = 25;
      parentCategory[OutlineStack.UpdateCondition(31256)] = 26;
      parentCategory[OutlineStack.UpdateCondition(31267)] = 27;
      parentCategory[OutlineStack.UpdateCondition(31286)] = 28;
      parentCategory[OutlineStack.UpdateCondition(31295)] = 29;
      parentCategory[OutlineStack.UpdateCondition(31306)] = 30;
      parentCategory[OutlineStack.UpdateCondition(31321)] = 31;
      parentCategory[OutlineStack.UpdateCondition(31338)] = 32;
      parentCategory[OutlineStack.UpdateCondition(31343)] = 33;
      parentCategory[OutlineStack.UpdateCondition(31346)] = 34;
      parentCategory[OutlineStack.UpdateCondition(31349)] = 35;
      parentCategory[OutlineStack.UpdateCondition(31352)] = 36;
      parentCategory[OutlineStack.UpdateCondition(31355)] = 37;
      parentCategory[OutlineStack.UpdateCondition(31358)] = 38;
      parentCategory[OutlineStack.UpdateCondition(31361)] = 39;
      // This argument and the one at index 54 are far smaller than their neighbours. The ordering
      // rule still holds: the stored value comes from the literal on the right, so this key maps
      // to 40.
      parentCategory[OutlineStack.UpdateCondition(166)] = 40;
      parentCategory[OutlineStack.UpdateCondition(31364)] = 41;
      parentCategory[OutlineStack.UpdateCondition(31367)] = 42;
      parentCategory[OutlineStack.UpdateCondition(31370)] = 43;
      parentCategory[OutlineStack.UpdateCondition(31373)] = 44;
      parentCategory[OutlineStack.UpdateCondition(31376)] = 45;
      parentCategory[OutlineStack.UpdateCondition(31379)] = 46;
      parentCategory[OutlineStack.UpdateCondition(31382)] = 47;
      parentCategory[OutlineStack.UpdateCondition(31385)] = 48;
      parentCategory[OutlineStack.UpdateCondition(31388)] = 49;
      parentCategory[OutlineStack.UpdateCondition(31391)] = 50;
      parentCategory[OutlineStack.UpdateCondition(31394)] = 51;
      parentCategory[OutlineStack.UpdateCondition(31397)] = 52;
      parentCategory[OutlineStack.UpdateCondition(31400)] = 53;
      parentCategory[OutlineStack.UpdateCondition(163)] = 54;
      parentCategory[OutlineStack.UpdateCondition(31403)] = 55;
      parentCategory[OutlineStack.UpdateCondition(31406)] = 56;
      parentCategory[OutlineStack.UpdateCondition(31409)] = 57;
      parentCategory[OutlineStack.UpdateCondition(31412)] = 58;
      parentCategory[OutlineStack.UpdateCondition(31415)] = 59;
      // From this line on the arguments no longer rise in even steps. Entries still depend only on
      // each line's own pair of argument and value, not on the line before.
      parentCategory[OutlineStack.UpdateCondition(31438)] = 60;
      parentCategory[OutlineStack.UpdateCondition(31457)] = 61;
      parentCategory[OutlineStack.UpdateCondition(31482)] = 62;
      parentCategory[OutlineStack.UpdateCondition(31505)] = 63;
      parentCategory[OutlineStack.UpdateCondition(32229)] = 64;
      parentCategory[OutlineStack.UpdateCondition(31545)] = 65;
      parentCategory[OutlineStack.UpdateCondition(31548)] = 66;
      parentCategory[OutlineStack.UpdateCondition(31551)] = 67;
      parentCategory[OutlineStack.UpdateCondition(31554)] = 68;
      parentCategory[OutlineStack.UpdateCondition(31557)] = 69;
      parentCategory[OutlineStack.UpdateCondition(31560)] = 70;
      parentCategory[OutlineStack.UpdateCondition(31563)] = 71;
      parentCategory[OutlineStack.UpdateCondition(31566)] = 72;
      parentCategory[OutlineStack.UpdateCondition(31569)] = 73;
      parentCategory[OutlineStack.UpdateCondition(31572)] = 74;
      parentCategory[OutlineStack.UpdateCondition(31575)] = 75;
      parentCategory[OutlineStack.UpdateCondition(31578)] = 76;
      parentCategory[OutlineStack.UpdateCondition(31581)] = 77;
      parentCategory[OutlineStack.UpdateCondition(31584)] = 78;
      parentCategory[OutlineStack.UpdateCondition(31587)] = 79;
      parentCategory[OutlineStack.UpdateCondition(31590)] = 80;
      parentCategory[OutlineStack.UpdateCondition(31593)] = 81;
      parentCategory[OutlineStack.UpdateCondition(31596)] = 82;
      parentCategory[OutlineStack.UpdateCondition(31599)] = 83;
      parentCategory[OutlineStack.UpdateCondition(31602)] = 84;
      parentCategory[OutlineStack.UpdateCondition(31605)] = 85;
      parentCategory[OutlineStack.UpdateCondition(31608)] = 86;
      parentCategory[OutlineStack.UpdateCondition(31611)] = 87;
      parentCategory[OutlineStack.UpdateCondition(31614)] = 88;
      parentCategory[OutlineStack.UpdateCondition(31617)] = 89;
      parentCategory[OutlineStack.UpdateCondition(31620)] = 90;
      parentCategory[OutlineStack.UpdateCondition(31623)] = 91;
      parentCategory[OutlineStack.UpdateCondition(31642)] = 92;
      parentCategory[OutlineStack.UpdateCondition(31649)] = 93;
      parentCategory[OutlineStack.UpdateCondition(31670)] = 94;
      // This argument appears again at indices 97, 109, 111, 112, 117 and 125. If UpdateCondition
      // returns equal strings for equal arguments, each later line overwrites this entry. After
      // the whole method, the key then reads 125, not 95, and the values 95, 97, 109, 111, 112 and
      // 117 cannot be reached through this key.
      parentCategory[OutlineStack.UpdateCondition(32041)] = 95;
      parentCategory[OutlineStack.UpdateCondition(38015)] = 96;
      // Same argument as the line for 95. Under the overwrite rule, this replaces the earlier
      // value with 97 instead of adding a second entry, so the number of entries does not grow
      // here.
      parentCategory[OutlineStack.UpdateCondition(32041)] = 97;
      parentCategory[OutlineStack.UpdateCondition(32054)] = 98;
      parentCategory[OutlineStack.UpdateCondition(31762)] = 99;
      parentCategory[OutlineStack.UpdateCondition(32083)] = 100;
      parentCategory[OutlineStack.UpdateCondition(32164)] = 101;
      parentCategory[OutlineStack.UpdateCondition(31961)] = 102;
      parentCategory[OutlineStack.UpdateCondition(31974)] = 103;
      parentCategory[OutlineStack.UpdateCondition(32251)] = 104;
      parentCategory[OutlineStack.UpdateCondition(32181)] = 105;
      parentCategory[OutlineStack.UpdateCondition(33275)] = 106;
      parentCategory[OutlineStack.UpdateCondition(31882)] = 107;
      parentCategory[OutlineStack.UpdateCondition(32483)] = 108;
      // Another repeat of the argument last used for 97. Because assignment order decides the
      // result, moving this line below the one for 125 would change the surviving value to 109.
      parentCategory[OutlineStack.UpdateCondition(32041)] = 109;
      parentCategory[OutlineStack.UpdateCondition(33388)] = 110;
      parentCategory[OutlineStack.UpdateCondition(32041)] = 111;
      parentCategory[OutlineStack.UpdateCondition(32041)] = 112;
      parentCategory[OutlineStack.UpdateCondition(31526)] = 113;
      parentCategory[OutlineStack.UpdateCondition(31031)] = 114;
      parentCategory[OutlineStack.UpdateCondition(31830)] = 115;
      parentCategory[OutlineStack.UpdateCondition(32108)] = 116;
      parentCategory[OutlineStack.UpdateCondition(32041)] = 117;
      parentCategory[OutlineStack.UpdateCondition(31948)] = 118;
      parentCategory[OutlineStack.UpdateCondition(32416)] = 119;
      parentCategory[OutlineStack.UpdateCondition(32272)] = 120;
      parentCategory[OutlineStack.UpdateCondition(32636)] = 121;
      parentCategory[OutlineStack.UpdateCondition(33740)] = 122;
      parentCategory[OutlineStack.UpdateCondition(31909)] = 123;
      parentCategory[OutlineStack.UpdateCondition(32561)] = 124;
      parentCategory[OutlineStack.UpdateCondition(32041)] = 125;
      parentCategory[OutlineStack.UpdateCondition(33853)] = 126;
      parentCategory[OutlineStack.UpdateCondition(33369)] = 127;
      parentCategory[OutlineStack.UpdateCondition(31691)] = 128;
      parentCategory[OutlineStack.UpdateCondition(31712)] = 129;
      parentCategory[OutlineStack.UpdateCondition(31721)] = 130;
      parentCategory[OutlineStack.UpdateCondition(31790)] = 131;
      parentCategory[OutlineStack.UpdateCondition(31755)] = 132;
      parentCategory[OutlineStack.UpdateCondition(32741)] = 133;
      parentCategory[OutlineStack.UpdateCondition(31775)] = 134;
      parentCategory[OutlineStack.UpdateCondition(32326)] = 135;
      parentCategory[OutlineStack.UpdateCondition(32917)] = 136;
      parentCategory[OutlineStack.UpdateCondition(32434)] = 137;
      parentCategory[OutlineStack.UpdateCondition(31855)] = 138;
      parentCategory[OutlineStack.UpdateCondition(32610)] = 139;
      // Same argument as the entry for 13. If the returned strings are equal, this line replaces
      // the value 13 with 140, so a lookup made after the method finishes gets 140.
      parentCategory[OutlineStack.UpdateCondition(31129)] = 140;
      parentCategory[OutlineStack.UpdateCondition(32834)] = 141;
      parentCategory[OutlineStack.UpdateCondition(32283)] = 142;
      parentCategory[OutlineStack.UpdateCondition(32760)] = 143;
      parentCategory[OutlineStack.UpdateCondition(32677)] = 144;
      parentCategory[OutlineStack.UpdateCondition(32811)] = 145;
      parentCategory[OutlineStack.UpdateCondition(32890)] = 146;
      parentCategory[OutlineStack.UpdateCondition(32240)] = 147;
      parentCategory[OutlineStack.UpdateCondition(32631)] = 148;
      parentCategory[OutlineStack.UpdateCondition(32022)] = 149;
      parentCategory[OutlineStack.UpdateCondition(31993)] = 150;
      parentCategory[OutlineStack.UpdateCondition(32352)] = 151;
      parentCategory[OutlineStack.UpdateCondition(32587)] = 152;
      parentCategory[OutlineStack.UpdateCondition(32488)] = 153;
      parentCategory[OutlineStack.UpdateCondition(32135)] = 154;
      parentCategory[OutlineStack.UpdateCondition(32707)] = 155;
      parentCategory[OutlineStack.UpdateCondition(32662)] = 156;
      parentCategory[OutlineStack.UpdateCondition(32784)] = 157;
      parentCategory[OutlineStack.UpdateCondition(32204)] = 158;
      parentCategory[OutlineStack.UpdateCondition(32991)] = 159;
      parentCategory[OutlineStack.UpdateCondition(32936)] = 160;
      parentCategory[OutlineStack.UpdateCondition(32949)] = 161;
      parentCategory[OutlineStack.UpdateCondition(33015)] = 162;
      parentCategory[OutlineStack.UpdateCondition(32972)] = 163;
      parentCategory[OutlineStack.UpdateCondition(33004)] = 164;
      parentCategory[OutlineStack.UpdateCondition(32429)] = 165;
      parentCategory[OutlineStack.UpdateCondition(33028)] = 166;
      // Lines in this range run in strict order. Each value depends only on its own line, so
      // reordering lines here changes no results unless two lines produce the same key.
      parentCategory[OutlineStack.UpdateCondition(33100)] = 167;
      parentCategory[OutlineStack.UpdateCondition(33045)] = 168;
      parentCategory[OutlineStack.UpdateCondition(33058)] = 169;
      parentCategory[OutlineStack.UpdateCondition(33081)] = 170;
      parentCategory[OutlineStack.UpdateCondition(33168)] = 171;
      parentCategory[OutlineStack.UpdateCondition(33113)] = 172;
      parentCategory[OutlineStack.UpdateCondition(33126)] = 173;
      parentCategory[OutlineStack.UpdateCondition(33149)] = 174;
      parentCategory[OutlineStack.UpdateCondition(32655)] = 175;
      parentCategory[OutlineStack.UpdateCondition(33181)] = 176;
      parentCategory[OutlineStack.UpdateCondition(33249)] = 177;
      parentCategory[OutlineStack.UpdateCondition(33194)] = 178;
      parentCategory[OutlineStack.UpdateCondition(33207)] = 179;
      parentCategory[OutlineStack.UpdateCondition(33262)] = 180;
      parentCategory[OutlineStack.UpdateCondition(33230)] = 181;
      parentCategory[OutlineStack.UpdateCondition(32873)] = 182;
      parentCategory[OutlineStack.UpdateCondition(32470)] = 183;
      parentCategory[OutlineStack.UpdateCondition(33343)] = 184;
      parentCategory[OutlineStack.UpdateCondition(33288)] = 185;
      parentCategory[OutlineStack.UpdateCondition(33301)] = 186;
      parentCategory[OutlineStack.UpdateCondition(33324)] = 187;
      parentCategory[OutlineStack.UpdateCondition(33356)] = 188;
      parentCategory[OutlineStack.UpdateCondition(32696)] = 189;
      parentCategory[OutlineStack.UpdateCondition(32566)] = 190;
      parentCategory[OutlineStack.UpdateCondition(33456)] = 191;
      parentCategory[OutlineStack.UpdateCondition(33401)] = 192;
      parentCategory[OutlineStack.UpdateCondition(33414)] = 193;
      parentCategory[OutlineStack.UpdateCondition(33480)] = 194;
      parentCategory[OutlineStack.UpdateCondition(33437)] = 195;
      parentCategory[OutlineStack.UpdateCondition(33469)] = 196;
      parentCategory[OutlineStack.UpdateCondition(32513)] = 197;
      parentCategory[OutlineStack.UpdateCondition(33493)] = 198;
      parentCategory[OutlineStack.UpdateCondition(33565)] = 199;
      parentCategory[OutlineStack.UpdateCondition(33510)] = 200;
      parentCategory[OutlineStack.UpdateCondition(33523)] = 201;
      parentCategory[OutlineStack.UpdateCondition(33546)] = 202;
      parentCategory[OutlineStack.UpdateCondition(33633)] = 203;
      parentCategory[OutlineStack.UpdateCondition(33578)] = 204;
      parentCategory[OutlineStack.UpdateCondition(33591)] = 205;
      parentCategory[OutlineStack.UpdateCondition(33614)] = 206;
      parentCategory[OutlineStack.UpdateCondition(32866)] = 207;
      parentCategory[OutlineStack.UpdateCondition(33646)] = 208;
      parentCategory[OutlineStack.UpdateCondition(33714)] = 209;
      parentCategory[OutlineStack.UpdateCondition(33659)] = 210;
      parentCategory[OutlineStack.UpdateCondition(33672)] = 211;
      parentCategory[OutlineStack.UpdateCondition(33727)] = 212;
      parentCategory[OutlineStack.UpdateCondition(33695)] = 213;
      parentCategory[OutlineStack.UpdateCondition(32728)] = 214;
      parentCategory[OutlineStack.UpdateCondition(32548)] = 215;
      parentCategory[OutlineStack.UpdateCondition(33808)] = 216;
      parentCategory[OutlineStack.UpdateCondition(33753)] = 217;
      parentCategory[OutlineStack.UpdateCondition(33766)] = 218;
      parentCategory[OutlineStack.UpdateCondition(33789)] = 219;
      parentCategory[OutlineStack.UpdateCondition(33821)] = 220;
      parentCategory[OutlineStack.UpdateCondition(32773)] = 221;
      // The last assignment stores 222. The table therefore holds at most 223 entries, and fewer
      // when any keys repeat, since a repeated key overwrites its entry instead of adding one.
      // Once this line runs, parentCategory is fully built and ready for readers.
      parentCategory[OutlineStack.UpdateCondition(33834)] = 222;
    }
  }
}
