/*
 * Builds a lookup from strings to small integer codes: each key is the string
 * ComponentLoader.AttachToolbar returns for a fixed integer argument, and each value is that row's
 * position, counting up from 0 to 222 in source order. The map is stored in the static field
 * colorInitialized, so readers of that field see this content only after UncheckBookmark has run.
 * Each call throws away the previous dictionary and rebuilds it, so the map reflects only what
 * AttachToolbar returns at the time of the call.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Mac
{
    partial class TreeNodeHelper : ControlConverter
    {
    /// <summary>
    /// Writes one entry per row below, 223 rows in all, which means 223 calls to AttachToolbar on
    /// every run. The value written is the hard-coded literal on each row, not anything derived
    /// from the argument, so two rows with very different arguments can still get neighbouring
    /// values.
    /// </summary>
    static void UncheckBookmark()
    {
    // The new dictionary replaces the field before any entry is added, so code that reads
    // colorInitialized while this method is still running sees a partly filled map. No comparer is
    // passed, so string keys match by exact, case-sensitive ordinal equality.
    colorInitialized = new Dictionary<string, int>();
    // The indexer setter is used rather than Add, so a key that is already present does not throw;
    // a later row simply overwrites the earlier value. If AttachToolbar returned null here, the
    // setter would throw ArgumentNullException and stop the fill, leaving the field with only the
    // entries written before that row. Example: whatever string comes back for 30922 is stored
    // with value 0, so looking up that string afterwards yields 0.
    colorInitialized[ComponentLoader.AttachToolbar(30922)] = 0;
    colorInitialized[ComponentLoader.AttachToolbar(30933)] = 1;
    colorInitialized[ComponentLoader.AttachToolbar(30946)] = 2;
    colorInitialized[ComponentLoader.AttachToolbar(30963)] = 3;
    colorInitialized[ComponentLoader.AttachToolbar(30984)] = 4;
    colorInitialized[ComponentLoader.AttachToolbar(30997)] = 5;
    colorInitialized[ComponentLoader.AttachToolbar(31012)] = 6;
    colorInitialized[ComponentLoader.AttachToolbar(31807)] = 7;
    colorInitialized[ComponentLoader.AttachToolbar(31052)] = 8;
    colorInitialized[ComponentLoader.AttachToolbar(31071)] = 9;
    colorInitialized[ComponentLoader.AttachToolbar(31092)] = 10;
    colorInitialized[ComponentLoader.AttachToolbar(31109)] = 11;
    colorInitialized[ComponentLoader.AttachToolbar(31118)] = 12;
    colorInitialized[ComponentLoader.AttachToolbar(31129)] = 13;
    colorInitialized[ComponentLoader.AttachToolbar(31142)] = 14;
    colorInitialized[ComponentLoader.AttachToolbar(31155)] = 15;
    colorInitialized[ComponentLoader.AttachToolbar(31166)] = 16;
    colorInitialized[ComponentLoader.AttachToolbar(31175)] = 17;
    colorInitialized[ComponentLoader.AttachToolbar(31182)] = 18;
    colorInitialized[ComponentLoader.AttachToolbar(31189)] = 19;
    colorInitialized[ComponentLoader.AttachToolbar(31200)] = 20;
    colorInitialized[ComponentLoader.AttachToolbar(31209)] = 21;
    colorInitialized[ComponentLoader.AttachToolbar(31218)] = 22;
    colorInitialized[ComponentLoader.AttachToolbar(31225)] = 23;
    colorInitialized[ComponentLoader.AttachToolbar(31236)] = 24;
    colorInitialized[ComponentLoader.AttachToolbar(31247)] = 25;
    colorInitialized[ComponentLoader.AttachToolbar(31256)] = 26;
    colorInitialized[ComponentLoader.AttachToolbar(31267)] = 27;
    colorInitialized[ComponentLoader.AttachToolbar(31286)] = 28;
    colorInitialized[ComponentLoader.AttachToolbar(31295)] = 29;
    colorInitialized[ComponentLoader.AttachToolbar(31306)] = 30;
    colorInitialized[ComponentLoader.AttachToolbar(31321)] = 31;
    colorInitialized[ComponentLoader.AttachToolbar(31338)] = 32;
    colorInitialized[ComponentLoader.AttachToolbar(31343)] = 33;
    colorInitialized[ComponentLoader.AttachToolbar(31346)] = 34;
    colorInitialized[ComponentLoader.AttachToolbar(31349)] = 35;
    colorInitialized[ComponentLoader.AttachToolbar(31352)] = 36;
    colorInitialized[ComponentLoader.AttachToolbar(31355)] = 37;
    colorInitialized[ComponentLoader.AttachToolbar(31358)] = 38;
    colorInitialized[ComponentLoader.AttachToolbar(31361)] = 39;
    // The argument 166 is far below its neighbours 31361 and 31364, but the value still comes from
    // row order, 40, sitting between 39 and 41.
    colorInitialized[ComponentLoader.AttachToolbar(166)] = 40;
    colorInitialized[ComponentLoader.AttachToolbar(31364)] = 41;
    colorInitialized[ComponentLoader.AttachToolbar(31367)] = 42;
    colorInitialized[ComponentLoader.AttachToolbar(31370)] = 43;
    colorInitialized[ComponentLoader.AttachToolbar(31373)] = 44;
    colorInitialized[ComponentLoader.AttachToolbar(31376)] = 45;
    colorInitialized[ComponentLoader.AttachToolbar(31379)] = 46;
    colorInitialized[ComponentLoader.AttachToolbar(31382)] = 47;
    colorInitialized[ComponentLoader.AttachToolbar(31385)] = 48;
    colorInitialized[ComponentLoader.AttachToolbar(31388)] = 49;
    colorInitialized[ComponentLoader.AttachToolbar(31391)] = 50;
    colorInitialized[ComponentLoader.AttachToolbar(31394)] = 51;
    colorInitialized[ComponentLoader.AttachToolbar(31397)] = 52;
    colorInitialized[ComponentLoader.AttachToolbar(31400)] = 53;
    // The same holds here: argument 163 breaks the ascending run of arguments, yet the row gets
    // the next value in sequence, 54.
    colorInitialized[ComponentLoader.AttachToolbar(163)] = 54;
    colorInitialized[ComponentLoader.AttachToolbar(31403)] = 55;
    colorInitialized[ComponentLoader.AttachToolbar(31406)] = 56;
    colorInitialized[ComponentLoader.AttachToolbar(31409)] = 57;
    colorInitialized[ComponentLoader.AttachToolbar(31412)] = 58;
    colorInitialized[ComponentLoader.AttachToolbar(31415)] = 59;
    colorInitialized[ComponentLoader.AttachToolbar(31438)] = 60;
    colorInitialized[ComponentLoader.AttachToolbar(31457)] = 61;
    colorInitialized[ComponentLoader.AttachToolbar(31482)] = 62;
    colorInitialized[ComponentLoader.AttachToolbar(31505)] = 63;
    // From here on the arguments no longer rise steadily, while the values keep counting up by one
    // per row. A lookup therefore gives no hint of which argument produced the key.
    colorInitialized[ComponentLoader.AttachToolbar(32229)] = 64;
    colorInitialized[ComponentLoader.AttachToolbar(31545)] = 65;
    colorInitialized[ComponentLoader.AttachToolbar(31548)] = 66;
    colorInitialized[ComponentLoader.AttachToolbar(31551)] = 67;
    colorInitialized[ComponentLoader.AttachToolbar(31554)] = 68;
    colorInitialized[ComponentLoader.AttachToolbar(31557)] = 69;
    colorInitialized[ComponentLoader.AttachToolbar(31560)] = 70;
    colorInitialized[ComponentLoader.AttachToolbar(31563)] = 71;
    colorInitialized[ComponentLoader.AttachToolbar(31566)] = 72;
    colorInitialized[ComponentLoader.AttachToolbar(31569)] = 73;
    colorInitialized[ComponentLoader.AttachToolbar(31572)] = 74;
    colorInitialized[ComponentLoader.AttachToolbar(31575)] = 75;
    colorInitialized[ComponentLoader.AttachToolbar(31578)] = 76;
    colorInitialized[ComponentLoader.AttachToolbar(31581)] = 77;
    colorInitialized[ComponentLoader.AttachToolbar(31584)] = 78;
    colorInitialized[ComponentLoader.AttachToolbar(31587)] = 79;
    colorInitialized[ComponentLoader.AttachToolbar(31590)] = 80;
    colorInitialized[ComponentLoader.AttachToolbar(31593)] = 81;
    colorInitialized[ComponentLoader.AttachToolbar(31596)] = 82;
    colorInitialized[ComponentLoader.AttachToolbar(31599)] = 83;
    colorInitialized[ComponentLoader.AttachToolbar(31602)] = 84;
    colorInitialized[ComponentLoader.AttachToolbar(31605)] = 85;
    colorInitialized[ComponentLoader.AttachToolbar(31608)] = 86;
    colorInitialized[ComponentLoader.AttachToolbar(31611)] = 87;
    colorInitialized[ComponentLoader.AttachToolbar(31614)] = 88;
    colorInitialized[ComponentLoader.AttachToolbar(31617)] = 89;
    colorInitialized[ComponentLoader.AttachToolbar(31620)] = 90;
    colorInitialized[ComponentLoader.AttachToolbar(31623)] = 91;
    colorInitialized[ComponentLoader.AttachToolbar(31642)] = 92;
    colorInitialized[ComponentLoader.AttachToolbar(31649)] = 93;
    colorInitialized[ComponentLoader.AttachToolbar(31670)] = 94;
    // The argument 32041 is used again in later rows, giving values 97, 109, 111, 112, 117 and
    // 125. If AttachToolbar returns equal strings for equal arguments, these rows all write to one
    // key, and each write replaces the last. Trace: after this row the key holds 95, after the
    // next 32041 row it holds 97, and so on.
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 95;
    colorInitialized[ComponentLoader.AttachToolbar(38015)] = 96;
    // Second use of 32041. Under equal returned strings, the entry that read 95 now reads 97, and
    // the dictionary does not grow.
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 97;
    colorInitialized[ComponentLoader.AttachToolbar(32054)] = 98;
    colorInitialized[ComponentLoader.AttachToolbar(31762)] = 99;
    colorInitialized[ComponentLoader.AttachToolbar(32083)] = 100;
    colorInitialized[ComponentLoader.AttachToolbar(32164)] = 101;
    colorInitialized[ComponentLoader.AttachToolbar(31961)] = 102;
    colorInitialized[ComponentLoader.AttachToolbar(31974)] = 103;
    colorInitialized[ComponentLoader.AttachToolbar(32251)] = 104;
    colorInitialized[ComponentLoader.AttachToolbar(32181)] = 105;
    colorInitialized[ComponentLoader.AttachToolbar(33275)] = 106;
    colorInitialized[ComponentLoader.AttachToolbar(31882)] = 107;
    colorInitialized[ComponentLoader.AttachToolbar(32483)] = 108;
    // Third use of 32041. Under the same condition the shared key moves from 97 to 109, and the
    // 111 and 112 rows just below overwrite it twice more.
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 109;
    colorInitialized[ComponentLoader.AttachToolbar(33388)] = 110;
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 111;
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 112;
    colorInitialized[ComponentLoader.AttachToolbar(31526)] = 113;
    colorInitialized[ComponentLoader.AttachToolbar(31031)] = 114;
    colorInitialized[ComponentLoader.AttachToolbar(31830)] = 115;
    colorInitialized[ComponentLoader.AttachToolbar(32108)] = 116;
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 117;
    colorInitialized[ComponentLoader.AttachToolbar(31948)] = 118;
    colorInitialized[ComponentLoader.AttachToolbar(32416)] = 119;
    colorInitialized[ComponentLoader.AttachToolbar(32272)] = 120;
    colorInitialized[ComponentLoader.AttachToolbar(32636)] = 121;
    colorInitialized[ComponentLoader.AttachToolbar(33740)] = 122;
    colorInitialized[ComponentLoader.AttachToolbar(31909)] = 123;
    colorInitialized[ComponentLoader.AttachToolbar(32561)] = 124;
    // Last row with 32041. If the returned strings are equal, 125 is the value that survives, so a
    // lookup of that key yields 125 and none of 95, 97, 109, 111, 112 or 117.
    colorInitialized[ComponentLoader.AttachToolbar(32041)] = 125;
    colorInitialized[ComponentLoader.AttachToolbar(33853)] = 126;
    colorInitialized[ComponentLoader.AttachToolbar(33369)] = 127;
    colorInitialized[ComponentLoader.AttachToolbar(31691)] = 128;
    colorInitialized[ComponentLoader.AttachToolbar(31712)] = 129;
    colorInitialized[ComponentLoader.AttachToolbar(31721)] = 130;
    colorInitialized[ComponentLoader.AttachToolbar(31790)] = 131;
    colorInitialized[ComponentLoader.AttachToolbar(31755)] = 132;
    colorInitialized[ComponentLoader.AttachToolbar(32741)] = 133;
    colorInitialized[ComponentLoader.AttachToolbar(31775)] = 134;
    colorInitialized[ComponentLoader.AttachToolbar(32326)] = 135;
    colorInitialized[ComponentLoader.AttachToolbar(32917)] = 136;
    colorInitialized[ComponentLoader.AttachToolbar(32434)] = 137;
    colorInitialized[ComponentLoader.AttachToolbar(31855)] = 138;
    colorInitialized[ComponentLoader.AttachToolbar(32610)] = 139;
    // The argument 31129 also appears on the row with value 13. If both calls return the same
    // string, this write replaces 13 with 140, and 13 is then no longer the value of any key.
    colorInitialized[ComponentLoader.AttachToolbar(31129)] = 140;
    colorInitialized[ComponentLoader.AttachToolbar(32834)] = 141;
    colorInitialized[ComponentLoader.AttachToolbar(32283)] = 142;
    colorInitialized[ComponentLoader.AttachToolbar(32760)] = 143;
    colorInitialized[ComponentLoader.AttachToolbar(32677)] = 144;
    colorInitialized[ComponentLoader.AttachToolbar(32811)] = 145;
    colorInitialized[ComponentLoader.AttachToolbar(32890)] = 146;
    colorInitialized[ComponentLoader.AttachToolbar(32240)] = 147;
    colorInitialized[ComponentLoader.AttachToolbar(32631)] = 148;
    colorInitialized[ComponentLoader.AttachToolbar(32022)] = 149;
    colorInitialized[ComponentLoader.AttachToolbar(31993)] = 150;
    colorInitialized[ComponentLoader.AttachToolbar(32352)] = 151;
    colorInitialized[ComponentLoader.AttachToolbar(32587)] = 152;
    colorInitialized[ComponentLoader.AttachToolbar(32488)] = 153;
    colorInitialized[ComponentLoader.AttachToolbar(32135)] = 154;
    colorInitialized[ComponentLoader.AttachToolbar(32707)] = 155;
    colorInitialized[ComponentLoader.AttachToolbar(32662)] = 156;
    colorInitialized[ComponentLoader.AttachToolbar(32784)] = 157;
    colorInitialized[ComponentLoader.AttachToolbar(32204)] = 158;
    colorInitialized[ComponentLoader.AttachToolbar(32991)] = 159;
    colorInitialized[ComponentLoader.AttachToolbar(32936)] = 160;
    colorInitialized[ComponentLoader.AttachToolbar(32949)] = 161;
    colorInitialized[ComponentLoader.AttachToolbar(33015)] = 162;
    colorInitialized[ComponentLoader.AttachToolbar(32972)] = 163;
    colorInitialized[ComponentLoader.AttachToolbar(33004)] = 164;
    colorInitialized[ComponentLoader.AttachToolbar(32429)] = 165;
    colorInitialized[ComponentLoader.AttachToolbar(33028)] = 166;
    colorInitialized[ComponentLoader.AttachToolbar(33100)] = 167;
    colorInitialized[ComponentLoader.AttachToolbar(33045)] = 168;
    colorInitialized[ComponentLoader.AttachToolbar(33058)] = 169;
    colorInitialized[ComponentLoader.AttachToolbar(33081)] = 170;
    colorInitialized[ComponentLoader.AttachToolbar(33168)] = 171;
    colorInitialized[ComponentLoader.AttachToolbar(33113)] = 172;
    colorInitialized[ComponentLoader.AttachToolbar(33126)] = 173;
    colorInitialized[ComponentLoader.AttachToolbar(33149)] = 174;
    colorInitialized[ComponentLoader.AttachToolbar(32655)] = 175;
    colorInitialized[ComponentLoader.AttachToolbar(33181)] = 176;
    colorInitialized[ComponentLoader.AttachToolbar(33249)] = 177;
    colorInitialized[ComponentLoader.AttachToolbar(33194)] = 178;
    colorInitialized[ComponentLoader.AttachToolbar(33207)] = 179;
    colorInitialized[ComponentLoader.AttachToolbar(33262)] = 180;
    colorInitialized[ComponentLoader.AttachToolbar(33230)] = 181;
    colorInitialized[ComponentLoader.AttachToolbar(32873)] = 182;
    colorInitialized[ComponentLoader.AttachToolbar(32470)] = 183;
    colorInitialized[ComponentLoader.AttachToolbar(33343)] = 184;
    colorInitialized[ComponentLoader.AttachToolbar(33288)] = 185;
    colorInitialized[ComponentLoader.AttachToolbar(33301)] = 186;
    colorInitialized[ComponentLoader.AttachToolbar(33324)] = 187;
    colorInitialized[ComponentLoader.AttachToolbar(33356)] = 188;
    colorInitialized[ComponentLoader.AttachToolbar(32696)] = 189;
    // Values are literals fixed per row, not computed. Inserting a row above this one without
    // renumbering would give two rows the same value, and keeping the sequence unbroken means
    // raising this row from 190 to 191 and every later literal by one as well.
    colorInitialized[ComponentLoader.AttachToolbar(32566)] = 190;
    colorInitialized[ComponentLoader.AttachToolbar(33456)] = 191;
    colorInitialized[ComponentLoader.AttachToolbar(33401)] = 192;
    colorInitialized[ComponentLoader.AttachToolbar(33414)] = 193;
    colorInitialized[ComponentLoader.AttachToolbar(33480)] = 194;
    colorInitialized[ComponentLoader.AttachToolbar(33437)] = 195;
    colorInitialized[ComponentLoader.AttachToolbar(33469)] = 196;
    colorInitialized[ComponentLoader.AttachToolbar(32513)] = 197;
    colorInitialized[ComponentLoader.AttachToolbar(33493)] = 198;
    colorInitialized[ComponentLoader.AttachToolbar(33565)] = 199;
    colorInitialized[ComponentLoader.AttachToolbar(33510)] = 200;
    colorInitialized[ComponentLoader.AttachToolbar(33523)] = 201;
    colorInitialized[ComponentLoader.AttachToolbar(33546)] = 202;
    colorInitialized[ComponentLoader.AttachToolbar(33633)] = 203;
    colorInitialized[ComponentLoader.AttachToolbar(33578)] = 204;
    colorInitialized[ComponentLoader.AttachToolbar(33591)] = 205;
    colorInitialized[ComponentLoader.AttachToolbar(33614)] = 206;
    colorInitialized[ComponentLoader.AttachToolbar(32866)] = 207;
    colorInitialized[ComponentLoader.AttachToolbar(33646)] = 208;
    colorInitialized[ComponentLoader.AttachToolbar(33714)] = 209;
    colorInitialized[ComponentLoader.AttachToolbar(33659)] = 210;
    colorInitialized[ComponentLoader.AttachToolbar(33672)] = 211;
    colorInitialized[ComponentLoader.AttachToolbar(33727)] = 212;
    colorInitialized[ComponentLoader.AttachToolbar(33695)] = 213;
    colorInitialized[ComponentLoader.AttachToolbar(32728)] = 214;
    colorInitialized[ComponentLoader.AttachToolbar(32548)] = 215;
    colorInitialized[ComponentLoader.AttachToolbar(33808)] = 216;
    colorInitialized[ComponentLoader.AttachToolbar(33753)] = 217;
    colorInitialized[ComponentLoader.AttachToolbar(33766)] = 218;
    colorInitialized[ComponentLoader.AttachToolbar(33789)] = 219;
    colorInitialized[ComponentLoader.AttachToolbar(33821)] = 220;
    colorInitialized[ComponentLoader.AttachToolbar(32773)] = 221;
    // Final row, value 222. Nothing runs after it, so this entry is never overwritten by the
    // method itself. The dictionary ends with 223 entries only when all 223 returned strings
    // differ, and with one fewer for each repeated key, such as those from 32041 and 31129 if
    // their strings match.
    colorInitialized[ComponentLoader.AttachToolbar(33834)] = 222;
    }
    }
}
