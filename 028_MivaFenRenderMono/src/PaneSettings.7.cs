/*
 * Builds a lookup table from strings to small integer codes and stores it in the static field
 * namesInitialized, replacing whatever table the field held before. FindToolbar asks
 * VectorProvider.FreeRegistry for one string per statement and maps it to the position of that
 * statement, from 0 up to 222. Because the table uses the default string comparer, a lookup must
 * match a key exactly, including case. Callers that read namesInitialized need FindToolbar to have
 * run first, because until then the field holds whatever it was given elsewhere.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
internal partial class PaneSettings : BitmapInfo
{
/// <summary>
/// Fills the table in statement order, each value one greater than the previous one. Every call
/// allocates a new Dictionary, so running it twice discards the first table and rebuilds the same
/// mapping, provided FreeRegistry returns the same strings. Entries are written with the indexer,
/// not Add, so a repeated key overwrites the earlier value rather than throwing. A null string from
/// FreeRegistry would make the indexer throw ArgumentNullException and stop the fill partway.
/// </summary>
static void FindToolbar ()
      {
         (namesInitialized = new Dictionary<string, int> ()) [VectorProvider.FreeRegistry (29100)] = 0;
         // The new dictionary is assigned to namesInitialized before any key is added. If
         // FreeRegistry throws on this line or any later one, the field is left holding a partly
         // filled table with only the entries written up to that point.
         namesInitialized[VectorProvider.FreeRegistry (29111)] = 1;
         namesInitialized[VectorProvider.FreeRegistry (29124)] = 2;
         namesInitialized[VectorProvider.FreeRegistry (29141)] = 3;
         namesInitialized[VectorProvider.FreeRegistry (29162)] = 4;
         namesInitialized[VectorProvider.FreeRegistry (29175)] = 5;
         namesInitialized[VectorProvider.FreeRegistry (29190)] = 6;
         // Values follow the order of the statements, not the order of the arguments. Here
         // FreeRegistry(29991) gets 7 while FreeRegistry(29230) on the next line gets 8.
         // Inserting, removing or reordering a line therefore shifts the value of every line after
         // it.
         namesInitialized[VectorProvider.FreeRegistry (29991)] = 7;
         namesInitialized[VectorProvider.FreeRegistry (29230)] = 8;
         namesInitialized[VectorProvider.FreeRegistry (29249)] = 9;
         namesInitialized[VectorProvider.FreeRegistry (29270)] = 10;
         namesInitialized[VectorProvider.FreeRegistry (29287)] = 11;
         namesInitialized[VectorProvider.FreeRegistry (29296)] = 12;
         // FreeRegistry(29307) is first mapped to 13 here. The same argument is written again
         // further down with 140, and that later write replaces this one. A lookup of this key
         // after the method finishes yields 140, not 13.
         namesInitialized[VectorProvider.FreeRegistry (29307)] = 13;
         namesInitialized[VectorProvider.FreeRegistry (29320)] = 14;
         namesInitialized[VectorProvider.FreeRegistry (29333)] = 15;
         namesInitialized[VectorProvider.FreeRegistry (29344)] = 16;
         namesInitialized[VectorProvider.FreeRegistry (29353)] = 17;
         namesInitialized[VectorProvider.FreeRegistry (29360)] = 18;
         namesInitialized[VectorProvider.FreeRegistry (29367)] = 19;
         namesInitialized[VectorProvider.FreeRegistry (29378)] = 20;
         namesInitialized[VectorProvider.FreeRegistry (29387)] = 21;
         namesInitialized[VectorProvider.FreeRegistry (29396)] = 22;
         namesInitialized[VectorProvider.FreeRegistry (29403)] = 23;
         namesInitialized[VectorProvider.FreeRegistry (29414)] = 24;
         namesInitialized[VectorProvider.FreeRegistry (29425)] = 25;
         namesInitialized[VectorProvider.FreeRegistry (29434)] = 26;
         namesInitialized[VectorProvider.FreeRegistry (29445)] = 27;
         namesInitialized[VectorProvider.FreeRegistry (29464)] = 28;
         namesInitialized[VectorProvider.FreeRegistry (29473)] = 29;
         namesInitialized[VectorProvider.FreeRegistry (29484)] = 30;
         namesInitialized[VectorProvider.FreeRegistry (29499)] = 31;
         namesInitialized[VectorProvider.FreeRegistry (29516)] = 32;
         // From here to value 59 the arguments rise in even steps while the values still rise by
         // exactly one per line. The value depends only on a line's position in the list, never on
         // the size of its argument.
         namesInitialized[VectorProvider.FreeRegistry (29521)] = 33;
         namesInitialized[VectorProvider.FreeRegistry (29524)] = 34;
         namesInitialized[VectorProvider.FreeRegistry (29527)] = 35;
         namesInitialized[VectorProvider.FreeRegistry (29530)] = 36;
         namesInitialized[VectorProvider.FreeRegistry (29533)] = 37;
         namesInitialized[VectorProvider.FreeRegistry (29536)] = 38;
         namesInitialized[VectorProvider.FreeRegistry (29539)] = 39;
         namesInitialized[VectorProvider.FreeRegistry (29542)] = 40;
         namesInitialized[VectorProvider.FreeRegistry (29545)] = 41;
         namesInitialized[VectorProvider.FreeRegistry (29548)] = 42;
         namesInitialized[VectorProvider.FreeRegistry (29551)] = 43;
         namesInitialized[VectorProvider.FreeRegistry (29554)] = 44;
         namesInitialized[VectorProvider.FreeRegistry (29557)] = 45;
         namesInitialized[VectorProvider.FreeRegistry (29560)] = 46;
         namesInitialized[VectorProvider.FreeRegistry (29563)] = 47;
         namesInitialized[VectorProvider.FreeRegistry (29566)] = 48;
         namesInitialized[VectorProvider.FreeRegistry (29569)] = 49;
         namesInitialized[VectorProvider.FreeRegistry (29572)] = 50;
         namesInitialized[VectorProvider.FreeRegistry (29575)] = 51;
         namesInitialized[VectorProvider.FreeRegistry (29578)] = 52;
         namesInitialized[VectorProvider.FreeRegistry (29581)] = 53;
         namesInitialized[VectorProvider.FreeRegistry (29584)] = 54;
         namesInitialized[VectorProvider.FreeRegistry (29587)] = 55;
         namesInitialized[VectorProvider.FreeRegistry (29590)] = 56;
         namesInitialized[VectorProvider.FreeRegistry (29593)] = 57;
         namesInitialized[VectorProvider.FreeRegistry (29596)] = 58;
         namesInitialized[VectorProvider.FreeRegistry (29599)] = 59;
         namesInitialized[VectorProvider.FreeRegistry (29622)] = 60;
         namesInitialized[VectorProvider.FreeRegistry (29641)] = 61;
         namesInitialized[VectorProvider.FreeRegistry (29666)] = 62;
         namesInitialized[VectorProvider.FreeRegistry (29689)] = 63;
         // The out-of-sequence argument on this line still takes the next value in the run, 64, as
         // the statement-order rule dictates.
         namesInitialized[VectorProvider.FreeRegistry (30413)] = 64;
         namesInitialized[VectorProvider.FreeRegistry (29729)] = 65;
         namesInitialized[VectorProvider.FreeRegistry (29732)] = 66;
         namesInitialized[VectorProvider.FreeRegistry (29735)] = 67;
         namesInitialized[VectorProvider.FreeRegistry (29738)] = 68;
         namesInitialized[VectorProvider.FreeRegistry (29741)] = 69;
         namesInitialized[VectorProvider.FreeRegistry (29744)] = 70;
         namesInitialized[VectorProvider.FreeRegistry (29747)] = 71;
         namesInitialized[VectorProvider.FreeRegistry (29750)] = 72;
         namesInitialized[VectorProvider.FreeRegistry (29753)] = 73;
         namesInitialized[VectorProvider.FreeRegistry (29756)] = 74;
         namesInitialized[VectorProvider.FreeRegistry (29759)] = 75;
         namesInitialized[VectorProvider.FreeRegistry (29762)] = 76;
         namesInitialized[VectorProvider.FreeRegistry (29765)] = 77;
         namesInitialized[VectorProvider.FreeRegistry (29768)] = 78;
         namesInitialized[VectorProvider.FreeRegistry (29771)] = 79;
         namesInitialized[VectorProvider.FreeRegistry (29774)] = 80;
         namesInitialized[VectorProvider.FreeRegistry (29777)] = 81;
         namesInitialized[VectorProvider.FreeRegistry (29780)] = 82;
         namesInitialized[VectorProvider.FreeRegistry (29783)] = 83;
         namesInitialized[VectorProvider.FreeRegistry (29786)] = 84;
         namesInitialized[VectorProvider.FreeRegistry (29789)] = 85;
         namesInitialized[VectorProvider.FreeRegistry (29792)] = 86;
         namesInitialized[VectorProvider.FreeRegistry (29795)] = 87;
         namesInitialized[VectorProvider.FreeRegistry (29798)] = 88;
         namesInitialized[VectorProvider.FreeRegistry (29801)] = 89;
         namesInitialized[VectorProvider.FreeRegistry (29804)] = 90;
         namesInitialized[VectorProvider.FreeRegistry (29807)] = 91;
         namesInitialized[VectorProvider.FreeRegistry (29826)] = 92;
         namesInitialized[VectorProvider.FreeRegistry (29833)] = 93;
         namesInitialized[VectorProvider.FreeRegistry (29854)] = 94;
         // FreeRegistry(30225) first appears here with value 95. It is written again with 97, 109,
         // 111, 112, 117 and finally 125. Only the last write survives, so after the method ends
         // this key maps to 125.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 95;
         namesInitialized[VectorProvider.FreeRegistry (36199)] = 96;
         // This second write of FreeRegistry(30225) overwrites the 95 set two lines above. The
         // entry count does not grow, because the indexer replaces an existing key in place.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 97;
         namesInitialized[VectorProvider.FreeRegistry (30238)] = 98;
         namesInitialized[VectorProvider.FreeRegistry (29946)] = 99;
         namesInitialized[VectorProvider.FreeRegistry (30267)] = 100;
         namesInitialized[VectorProvider.FreeRegistry (30348)] = 101;
         namesInitialized[VectorProvider.FreeRegistry (30145)] = 102;
         namesInitialized[VectorProvider.FreeRegistry (30158)] = 103;
         namesInitialized[VectorProvider.FreeRegistry (30435)] = 104;
         namesInitialized[VectorProvider.FreeRegistry (30365)] = 105;
         namesInitialized[VectorProvider.FreeRegistry (31459)] = 106;
         namesInitialized[VectorProvider.FreeRegistry (30066)] = 107;
         namesInitialized[VectorProvider.FreeRegistry (30667)] = 108;
         // Another write for FreeRegistry(30225) sets it to 109. Later lines overwrite this value
         // as well.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 109;
         namesInitialized[VectorProvider.FreeRegistry (31572)] = 110;
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 111;
         // Two writes of the same argument in a row: 111 is set and immediately replaced by 112.
         // Neither value is readable after the method returns.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 112;
         namesInitialized[VectorProvider.FreeRegistry (29710)] = 113;
         namesInitialized[VectorProvider.FreeRegistry (29209)] = 114;
         namesInitialized[VectorProvider.FreeRegistry (30014)] = 115;
         namesInitialized[VectorProvider.FreeRegistry (30292)] = 116;
         // FreeRegistry(30225) is set to 117 here, which is still not its final value.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 117;
         namesInitialized[VectorProvider.FreeRegistry (30132)] = 118;
         namesInitialized[VectorProvider.FreeRegistry (30600)] = 119;
         namesInitialized[VectorProvider.FreeRegistry (30456)] = 120;
         namesInitialized[VectorProvider.FreeRegistry (30820)] = 121;
         namesInitialized[VectorProvider.FreeRegistry (31924)] = 122;
         namesInitialized[VectorProvider.FreeRegistry (30093)] = 123;
         namesInitialized[VectorProvider.FreeRegistry (30745)] = 124;
         // This is the last write for FreeRegistry(30225), so 125 is the value a lookup of that
         // key finds. The codes 95, 97, 109, 111, 112 and 117 end up attached to no key.
         namesInitialized[VectorProvider.FreeRegistry (30225)] = 125;
         namesInitialized[VectorProvider.FreeRegistry (32037)] = 126;
         namesInitialized[VectorProvider.FreeRegistry (31553)] = 127;
         namesInitialized[VectorProvider.FreeRegistry (29875)] = 128;
         namesInitialized[VectorProvider.FreeRegistry (29896)] = 129;
         namesInitialized[VectorProvider.FreeRegistry (29905)] = 130;
         namesInitialized[VectorProvider.FreeRegistry (29974)] = 131;
         namesInitialized[VectorProvider.FreeRegistry (29939)] = 132;
         namesInitialized[VectorProvider.FreeRegistry (30925)] = 133;
         namesInitialized[VectorProvider.FreeRegistry (29959)] = 134;
         namesInitialized[VectorProvider.FreeRegistry (30510)] = 135;
         namesInitialized[VectorProvider.FreeRegistry (31101)] = 136;
         namesInitialized[VectorProvider.FreeRegistry (30618)] = 137;
         namesInitialized[VectorProvider.FreeRegistry (30039)] = 138;
         namesInitialized[VectorProvider.FreeRegistry (30794)] = 139;
         // This repeat of FreeRegistry(29307) replaces the 13 written earlier with 140. No key
         // carries the code 13 once the method completes.
         namesInitialized[VectorProvider.FreeRegistry (29307)] = 140;
         namesInitialized[VectorProvider.FreeRegistry (31018)] = 141;
         namesInitialized[VectorProvider.FreeRegistry (30467)] = 142;
         namesInitialized[VectorProvider.FreeRegistry (30944)] = 143;
         namesInitialized[VectorProvider.FreeRegistry (30861)] = 144;
         namesInitialized[VectorProvider.FreeRegistry (30995)] = 145;
         namesInitialized[VectorProvider.FreeRegistry (31074)] = 146;
         namesInitialized[VectorProvider.FreeRegistry (30424)] = 147;
         namesInitialized[VectorProvider.FreeRegistry (30815)] = 148;
         namesInitialized[VectorProvider.FreeRegistry (30206)] = 149;
         namesInitialized[VectorProvider.FreeRegistry (30177)] = 150;
         namesInitialized[VectorProvider.FreeRegistry (30536)] = 151;
         namesInitialized[VectorProvider.FreeRegistry (30771)] = 152;
         namesInitialized[VectorProvider.FreeRegistry (30672)] = 153;
         namesInitialized[VectorProvider.FreeRegistry (30319)] = 154;
         namesInitialized[VectorProvider.FreeRegistry (30891)] = 155;
         namesInitialized[VectorProvider.FreeRegistry (30846)] = 156;
         namesInitialized[VectorProvider.FreeRegistry (30968)] = 157;
         namesInitialized[VectorProvider.FreeRegistry (30388)] = 158;
         namesInitialized[VectorProvider.FreeRegistry (31175)] = 159;
         namesInitialized[VectorProvider.FreeRegistry (31120)] = 160;
         namesInitialized[VectorProvider.FreeRegistry (31133)] = 161;
         namesInitialized[VectorProvider.FreeRegistry (31199)] = 162;
         namesInitialized[VectorProvider.FreeRegistry (31156)] = 163;
         namesInitialized[VectorProvider.FreeRegistry (31188)] = 164;
         // Values keep counting up by one per statement regardless of earlier overwrites. An
         // overwrite uses up a number without adding a key, which leaves a gap in the values that
         // are actually stored.
         namesInitialized[VectorProvider.FreeRegistry (30613)] = 165;
         namesInitialized[VectorProvider.FreeRegistry (31212)] = 166;
         namesInitialized[VectorProvider.FreeRegistry (31284)] = 167;
         namesInitialized[VectorProvider.FreeRegistry (31229)] = 168;
         namesInitialized[VectorProvider.FreeRegistry (31242)] = 169;
         namesInitialized[VectorProvider.FreeRegistry (31265)] = 170;
         namesInitialized[VectorProvider.FreeRegistry (31352)] = 171;
         namesInitialized[VectorProvider.FreeRegistry (31297)] = 172;
         namesInitialized[VectorProvider.FreeRegistry (31310)] = 173;
         namesInitialized[VectorProvider.FreeRegistry (31333)] = 174;
         namesInitialized[VectorProvider.FreeRegistry (30839)] = 175;
         namesInitialized[VectorProvider.FreeRegistry (31365)] = 176;
         namesInitialized[VectorProvider.FreeRegistry (31433)] = 177;
         namesInitialized[VectorProvider.FreeRegistry (31378)] = 178;
         namesInitialized[VectorProvider.FreeRegistry (31391)] = 179;
         namesInitialized[VectorProvider.FreeRegistry (31446)] = 180;
         namesInitialized[VectorProvider.FreeRegistry (31414)] = 181;
         namesInitialized[VectorProvider.FreeRegistry (31057)] = 182;
         namesInitialized[VectorProvider.FreeRegistry (30654)] = 183;
         namesInitialized[VectorProvider.FreeRegistry (31527)] = 184;
         namesInitialized[VectorProvider.FreeRegistry (31472)] = 185;
         namesInitialized[VectorProvider.FreeRegistry (31485)] = 186;
         namesInitialized[VectorProvider.FreeRegistry (31508)] = 187;
         namesInitialized[VectorProvider.FreeRegistry (31540)] = 188;
         namesInitialized[VectorProvider.FreeRegistry (30880)] = 189;
         // Every value is assigned in order up to 222. Only the final writes for the two repeated
         // arguments affect what a lookup returns.
         namesInitialized[VectorProvider.FreeRegistry (30750)] = 190;
         namesInitialized[VectorProvider.FreeRegistry (31640)] = 191;
         namesInitialized[VectorProvider.FreeRegistry (31585)] = 192;
         namesInitialized[VectorProvider.FreeRegistry (31598)] = 193;
         namesInitialized[VectorProvider.FreeRegistry (31664)] = 194;
         namesInitialized[VectorProvider.FreeRegistry (31621)] = 195;
         namesInitialized[VectorProvider.FreeRegistry (31653)] = 196;
         namesInitialized[VectorProvider.FreeRegistry (30697)] = 197;
         namesInitialized[VectorProvider.FreeRegistry (31677)] = 198;
         namesInitialized[VectorProvider.FreeRegistry (31749)] = 199;
         namesInitialized[VectorProvider.FreeRegistry (31694)] = 200;
         namesInitialized[VectorProvider.FreeRegistry (31707)] = 201;
         namesInitialized[VectorProvider.FreeRegistry (31730)] = 202;
         namesInitialized[VectorProvider.FreeRegistry (31817)] = 203;
         namesInitialized[VectorProvider.FreeRegistry (31762)] = 204;
         namesInitialized[VectorProvider.FreeRegistry (31775)] = 205;
         namesInitialized[VectorProvider.FreeRegistry (31798)] = 206;
         // Each remaining argument on these lines appears only once in the list. Each of their
         // keys keeps the value shown, unless FreeRegistry returns for it a string equal to one it
         // returned for another argument.
         namesInitialized[VectorProvider.FreeRegistry (31050)] = 207;
         namesInitialized[VectorProvider.FreeRegistry (31830)] = 208;
         namesInitialized[VectorProvider.FreeRegistry (31898)] = 209;
         namesInitialized[VectorProvider.FreeRegistry (31843)] = 210;
         namesInitialized[VectorProvider.FreeRegistry (31856)] = 211;
         namesInitialized[VectorProvider.FreeRegistry (31911)] = 212;
         namesInitialized[VectorProvider.FreeRegistry (31879)] = 213;
         namesInitialized[VectorProvider.FreeRegistry (30912)] = 214;
         namesInitialized[VectorProvider.FreeRegistry (30732)] = 215;
         namesInitialized[VectorProvider.FreeRegistry (31992)] = 216;
         namesInitialized[VectorProvider.FreeRegistry (31937)] = 217;
         namesInitialized[VectorProvider.FreeRegistry (31950)] = 218;
         namesInitialized[VectorProvider.FreeRegistry (31973)] = 219;
         namesInitialized[VectorProvider.FreeRegistry (32005)] = 220;
         namesInitialized[VectorProvider.FreeRegistry (30957)] = 221;
         // This final write gives 222 as the highest code. There are 223 writes, and seven of them
         // repeat an earlier argument: six for 30225 and one for 29307. If FreeRegistry returns
         // the same string for the same argument, the table ends with at most 216 entries. Its
         // stored values skip 13, 95, 97, 109, 111, 112 and 117.
         namesInitialized[VectorProvider.FreeRegistry (32018)] = 222;
      }
}
}
