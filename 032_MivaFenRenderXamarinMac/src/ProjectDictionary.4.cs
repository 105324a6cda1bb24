/*
 * Builds two static lookup tables, each mapping strings from BuilderSettings.HideMenu to small
 * integer positions. DisableReference fills lastData and SearchBookmark fills containerID. Both
 * methods pass HideMenu the same arguments in the same order, and each entry's value is its
 * position in that order. DisableReference adds one final entry (value 223) that SearchBookmark
 * does not. Neither method reads any existing state: each builds a new dictionary, assigns it to
 * its field first and then fills it, so a second call discards the earlier table and rebuilds it
 * from scratch.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
  internal partial class ProjectDictionary : ActivityType
  {
    /// <summary>
    /// Rebuilds lastData so that each string from HideMenu maps to its position in the list below,
    /// from 0 to 223. The call makes 224 indexer assignments. Because the indexer overwrites rather
    /// than throws, the final number of keys can be lower than 224 when two calls produce the same
    /// string. Callers elsewhere in the class read lastData, so this method has to run before any
    /// lookup against that field. Otherwise the field may be null or may still hold a table from an
    /// earlier call.
    /// </summary>
    private static void DisableReference()
    {
      // The field gets the new, empty dictionary before any entry is added. Code that reads
      // lastData while this method runs sees only the entries added so far. The dictionary uses
      // the default string comparer, so keys match by exact, case-sensitive ordinal comparison:
      // two strings that differ only in letter case become separate keys.
      ProjectDictionary.lastData = new Dictionary<string, int>();
      // Every entry follows one pattern. HideMenu is called once with an integer, and the string
      // it returns becomes a key whose value is the entry's position. For example, after this
      // method runs, lastData[BuilderSettings.HideMenu(30922)] returns 0 and the string from
      // HideMenu(30963) returns 3. A string that was never added throws KeyNotFoundException
      // through the indexer, while TryGetValue returns false. The indexer setter throws
      // ArgumentNullException if HideMenu ever returns null, and that would stop the method part
      // way through.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30922)] = 0;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30933)] = 1;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30946)] = 2;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30963)] = 3;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30984)] = 4;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(30997)] = 5;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31012)] = 6;
      // The stored value comes only from the line's position and not from the argument passed to
      // HideMenu. Here value 7 pairs with 31807, even though the arguments around it are 31012 and
      // 31052. Reordering these lines would change the integer that each string maps to.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31807)] = 7;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31052)] = 8;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31071)] = 9;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31092)] = 10;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31109)] = 11;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31118)] = 12;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31129)] = 13;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31142)] = 14;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31155)] = 15;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31166)] = 16;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31175)] = 17;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31182)] = 18;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31189)] = 19;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31200)] = 20;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31209)] = 21;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31218)] = 22;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31225)] = 23;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31236)] = 24;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31247)] = 25;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31256)] = 26;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31267)] = 27;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31286)] = 28;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31295)] = 29;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31306)] = 30;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31321)] = 31;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31338)] = 32;
      // From value 33 onward the arguments rise in steps of 3 (31343, 31346, 31349, ...). Each
      // value still simply counts up by one per line, so a lookup result reflects line order
      // alone.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31343)] = 33;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31346)] = 34;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31349)] = 35;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31352)] = 36;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31355)] = 37;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31358)] = 38;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31361)] = 39;
      // The argument 166 falls outside the five-digit run around it. The value assigned is still
      // just the next position in sequence, 40.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(166)] = 40;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31364)] = 41;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31367)] = 42;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31370)] = 43;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31373)] = 44;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31376)] = 45;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31379)] = 46;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31382)] = 47;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31385)] = 48;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31388)] = 49;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31391)] = 50;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31394)] = 51;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31397)] = 52;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31400)] = 53;
      // As with 166 above, the argument 163 breaks the run of surrounding arguments, but the value
      // it receives, 54, is simply the next position.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(163)] = 54;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31403)] = 55;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31406)] = 56;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31409)] = 57;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31412)] = 58;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31415)] = 59;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31438)] = 60;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31457)] = 61;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31482)] = 62;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31505)] = 63;
      // Value 64 pairs with 32229 rather than with the next step of the rising run before it
      // (31505, then 31545 on the following line). The integer result for this key does not depend
      // on that ordering.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32229)] = 64;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31545)] = 65;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31548)] = 66;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31551)] = 67;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31554)] = 68;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31557)] = 69;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31560)] = 70;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31563)] = 71;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31566)] = 72;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31569)] = 73;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31572)] = 74;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31575)] = 75;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31578)] = 76;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31581)] = 77;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31584)] = 78;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31587)] = 79;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31590)] = 80;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31593)] = 81;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31596)] = 82;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31599)] = 83;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31602)] = 84;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31605)] = 85;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31608)] = 86;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31611)] = 87;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31614)] = 88;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31617)] = 89;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31620)] = 90;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31623)] = 91;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31642)] = 92;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31649)] = 93;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31670)] = 94;
      // HideMenu(32041) first appears here with value 95 and is passed again at values 97, 109,
      // 111, 112, 117 and 125. If HideMenu returns the same string for the same argument, each
      // later assignment overwrites the earlier one, so the key ends up holding 125. In that case
      // no key maps to 95, 97, 109, 111, 112 or 117 once the method finishes.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 95;
      // The argument 38015 sits well above the others in this list, but it is handled like every
      // other entry: its string maps to position 96.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(38015)] = 96;
      // Second use of 32041. Assuming a repeatable HideMenu result, this replaces the 95 set two
      // lines above with 97. Only the last assignment to the key survives.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 97;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32054)] = 98;
      // From here on the arguments no longer rise with the values, for example 31762 at 99, 32083
      // at 100 and 31961 at 102. A maintainer adding entries must keep positions in sync by line
      // order and cannot infer them from the arguments.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31762)] = 99;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32083)] = 100;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32164)] = 101;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31961)] = 102;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31974)] = 103;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32251)] = 104;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32181)] = 105;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33275)] = 106;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31882)] = 107;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32483)] = 108;
      // Third use of 32041, which makes the stored value 109 until a later line overwrites it.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 109;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33388)] = 110;
      // Fourth and fifth uses of 32041 appear here and on the next line, moving the stored value
      // to 111 and then 112.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 111;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 112;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31526)] = 113;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31031)] = 114;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31830)] = 115;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32108)] = 116;
      // Sixth use of 32041, setting 117. It is overwritten again at value 125 further down.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 117;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31948)] = 118;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32416)] = 119;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32272)] = 120;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32636)] = 121;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33740)] = 122;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31909)] = 123;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32561)] = 124;
      // Last use of 32041 in this method. Under a repeatable HideMenu result, this is the value
      // the key keeps after the method returns: 125.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32041)] = 125;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33853)] = 126;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33369)] = 127;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31691)] = 128;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31712)] = 129;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31721)] = 130;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31790)] = 131;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31755)] = 132;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32741)] = 133;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31775)] = 134;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32326)] = 135;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32917)] = 136;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32434)] = 137;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31855)] = 138;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32610)] = 139;
      // HideMenu(31129) was already used at value 13. If the returned string is the same, the
      // indexer overwrites it, so a lookup of that string gives 140 and no key is left mapping to
      // 13.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31129)] = 140;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32834)] = 141;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32283)] = 142;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32760)] = 143;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32677)] = 144;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32811)] = 145;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32890)] = 146;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32240)] = 147;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32631)] = 148;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32022)] = 149;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(31993)] = 150;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32352)] = 151;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32587)] = 152;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32488)] = 153;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32135)] = 154;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32707)] = 155;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32662)] = 156;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32784)] = 157;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32204)] = 158;
      // The run continues with one new position per line. Each line's value is exactly one more
      // than the line before, so the highest value in the table equals the number of assignment
      // lines minus one, whether or not any keys collapsed.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32991)] = 159;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32936)] = 160;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32949)] = 161;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33015)] = 162;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32972)] = 163;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33004)] = 164;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32429)] = 165;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33028)] = 166;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33100)] = 167;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33045)] = 168;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33058)] = 169;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33081)] = 170;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33168)] = 171;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33113)] = 172;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33126)] = 173;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33149)] = 174;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32655)] = 175;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33181)] = 176;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33249)] = 177;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33194)] = 178;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33207)] = 179;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33262)] = 180;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33230)] = 181;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32873)] = 182;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32470)] = 183;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33343)] = 184;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33288)] = 185;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33301)] = 186;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33324)] = 187;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33356)] = 188;
      // Values from here to the end keep the same rule of one position per line. The arguments
      // jump between roughly 32500 and 33850 with no ordering tied to the values.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32696)] = 189;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32566)] = 190;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33456)] = 191;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33401)] = 192;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33414)] = 193;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33480)] = 194;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33437)] = 195;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33469)] = 196;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32513)] = 197;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33493)] = 198;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33565)] = 199;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33510)] = 200;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33523)] = 201;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33546)] = 202;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33633)] = 203;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33578)] = 204;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33591)] = 205;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33614)] = 206;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32866)] = 207;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33646)] = 208;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33714)] = 209;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33659)] = 210;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33672)] = 211;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33727)] = 212;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33695)] = 213;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32728)] = 214;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32548)] = 215;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33808)] = 216;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33753)] = 217;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33766)] = 218;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33789)] = 219;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33821)] = 220;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32773)] = 221;
      ProjectDictionary.lastData[BuilderSettings.HideMenu(33834)] = 222;
      // Final entry, value 223, with HideMenu(32855). This argument appears nowhere else in this
      // method and is absent from SearchBookmark. A lookup of this string therefore succeeds in
      // lastData but fails in containerID.
      ProjectDictionary.lastData[BuilderSettings.HideMenu(32855)] = 223;
    }

    /// <summary>
    /// Rebuilds containerID from the same HideMenu arguments and positions as DisableReference but
    /// stops at value 222, one entry short. Both tables therefore give the same integer for every
    /// shared string, including the overwritten repeats, and containerID simply lacks the string
    /// from HideMenu(32855). As with lastData, the field is replaced outright, so calling this
    /// method again drops any entries added to the old dictionary elsewhere.
    /// </summary>
    private static void SearchBookmark()
    {
      // Assigning the new empty dictionary before filling it means containerID is never null once
      // this line runs. Until the last line completes, though, it holds only part of the entries.
      // Like lastData, it compares keys ordinally and case-sensitively.
      ProjectDictionary.containerID = new Dictionary<string, int>();
      // Entries match DisableReference line for line. HideMenu is called once per entry, the
      // returned string becomes the key and the position becomes the value. For example,
      // containerID[BuilderSettings.HideMenu(30933)] returns 1, the same result lastData gives for
      // that string.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30922)] = 0;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30933)] = 1;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30946)] = 2;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30963)] = 3;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30984)] = 4;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(30997)] = 5;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31012)] = 6;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31807)] = 7;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31052)] = 8;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31071)] = 9;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31092)] = 10;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31109)] = 11;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31118)] = 12;
      // First use of 31129 in this table, at value 13. It is passed again at value 140 below, and
      // under a repeatable HideMenu result that later assignment is the one kept.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31129)] = 13;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31142)] = 14;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31155)] = 15;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31166)] = 16;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31175)] = 17;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31182)] = 18;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31189)] = 19;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31200)] = 20;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31209)] = 21;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31218)] = 22;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31225)] = 23;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31236)] = 24;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31247)] = 25;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31256)] = 26;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31267)] = 27;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31286)] = 28;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31295)] = 29;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31306)] = 30;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31321)] = 31;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31338)] = 32;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31343)] = 33;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31346)] = 34;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31349)] = 35;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31352)] = 36;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31355)] = 37;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31358)] = 38;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31361)] = 39;
      // Argument 166 maps to position 40 here too, matching lastData. The two tables stay aligned
      // only while both methods keep identical argument order, so an edit to one list has to be
      // repeated in the other.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(166)] = 40;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31364)] = 41;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31367)] = 42;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31370)] = 43;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31373)] = 44;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31376)] = 45;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31379)] = 46;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31382)] = 47;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31385)] = 48;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31388)] = 49;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31391)] = 50;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31394)] = 51;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31397)] = 52;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31400)] = 53;
      // Argument 163 maps to 54, the same as in DisableReference.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(163)] = 54;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31403)] = 55;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31406)] = 56;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31409)] = 57;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31412)] = 58;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31415)] = 59;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31438)] = 60;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31457)] = 61;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31482)] = 62;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31505)] = 63;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32229)] = 64;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31545)] = 65;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31548)] = 66;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31551)] = 67;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31554)] = 68;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31557)] = 69;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31560)] = 70;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31563)] = 71;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31566)] = 72;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31569)] = 73;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31572)] = 74;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31575)] = 75;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31578)] = 76;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31581)] = 77;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31584)] = 78;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31587)] = 79;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31590)] = 80;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31593)] = 81;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31596)] = 82;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31599)] = 83;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31602)] = 84;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31605)] = 85;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31608)] = 86;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31611)] = 87;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31614)] = 88;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31617)] = 89;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31620)] = 90;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31623)] = 91;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31642)] = 92;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31649)] = 93;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31670)] = 94;
      // 32041 is passed at values 95, 97, 109, 111, 112, 117 and 125 in this method as well. With
      // a repeatable HideMenu result the key ends at 125, the same final value as in lastData.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 95;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(38015)] = 96;
      // Overwrites the 95 assigned two lines above, assuming HideMenu(32041) yields the same
      // string both times.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 97;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32054)] = 98;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31762)] = 99;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32083)] = 100;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32164)] = 101;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31961)] = 102;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31974)] = 103;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32251)] = 104;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32181)] = 105;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33275)] = 106;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31882)] = 107;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32483)] = 108;
      // Further uses of 32041 here and at 111, 112 and 117 each replace the previous value. None
      // of them changes the key count after the first.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 109;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33388)] = 110;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 111;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 112;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31526)] = 113;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31031)] = 114;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31830)] = 115;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32108)] = 116;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 117;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31948)] = 118;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32416)] = 119;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32272)] = 120;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32636)] = 121;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33740)] = 122;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31909)] = 123;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32561)] = 124;
      // Last use of 32041 in containerID, leaving its value at 125 if the strings match.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32041)] = 125;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33853)] = 126;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33369)] = 127;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31691)] = 128;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31712)] = 129;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31721)] = 130;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31790)] = 131;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31755)] = 132;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32741)] = 133;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31775)] = 134;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32326)] = 135;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32917)] = 136;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32434)] = 137;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31855)] = 138;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32610)] = 139;
      // Repeat of 31129 from value 13. The indexer overwrites, so in containerID, as in lastData,
      // the string maps to 140.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31129)] = 140;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32834)] = 141;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32283)] = 142;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32760)] = 143;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32677)] = 144;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32811)] = 145;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32890)] = 146;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32240)] = 147;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32631)] = 148;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32022)] = 149;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(31993)] = 150;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32352)] = 151;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32587)] = 152;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32488)] = 153;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32135)] = 154;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32707)] = 155;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32662)] = 156;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32784)] = 157;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32204)] = 158;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32991)] = 159;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32936)] = 160;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32949)] = 161;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33015)] = 162;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32972)] = 163;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33004)] = 164;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32429)] = 165;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33028)] = 166;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33100)] = 167;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33045)] = 168;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33058)] = 169;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33081)] = 170;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33168)] = 171;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33113)] = 172;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33126)] = 173;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33149)] = 174;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32655)] = 175;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33181)] = 176;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33249)] = 177;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33194)] = 178;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33207)] = 179;
      // Positions keep counting up by one per line through the end of the list. The same argument
      // here yields the same value as in DisableReference, for example 33262 maps to 180 in both
      // tables.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33262)] = 180;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33230)] = 181;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32873)] = 182;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32470)] = 183;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33343)] = 184;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33288)] = 185;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33301)] = 186;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33324)] = 187;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33356)] = 188;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32696)] = 189;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32566)] = 190;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33456)] = 191;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33401)] = 192;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33414)] = 193;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33480)] = 194;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33437)] = 195;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33469)] = 196;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32513)] = 197;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33493)] = 198;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33565)] = 199;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33510)] = 200;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33523)] = 201;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33546)] = 202;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33633)] = 203;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33578)] = 204;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33591)] = 205;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33614)] = 206;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32866)] = 207;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33646)] = 208;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33714)] = 209;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33659)] = 210;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33672)] = 211;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33727)] = 212;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33695)] = 213;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32728)] = 214;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32548)] = 215;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33808)] = 216;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33753)] = 217;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33766)] = 218;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33789)] = 219;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33821)] = 220;
      ProjectDictionary.containerID[BuilderSettings.HideMenu(32773)] = 221;
      // Final entry, value 222, and the same last line as value 222 in DisableReference. No value
      // 223 is added here, so a lookup of HideMenu(32855) throws KeyNotFoundException on
      // containerID but succeeds on lastData.
      ProjectDictionary.containerID[BuilderSettings.HideMenu(33834)] = 222;
    }
  }
}
