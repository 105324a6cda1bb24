/*
 * Builds two static lookup tables, nodeToken and lockCollection, each mapping strings returned by
 * StubType.CleanVector to integer positions from 0 to 222. RemoveBuilder fills nodeToken and
 * JoinGroup fills lockCollection, and both make the same 223 assignments with the same arguments
 * in the same order. The two maps therefore end with equal contents whenever CleanVector returns
 * the same string for the same argument. Each method first replaces its field with a fresh
 * dictionary and then writes into it, so a caller must run the method before reading the field,
 * and running it again discards the earlier map. Entries are written through the indexer, so a key
 * that appears again overwrites its earlier value instead of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class BitmapTable : TreeNodeInvoker
    {
/// <summary>
/// Rebuilds nodeToken from scratch by calling CleanVector once per entry, 223 calls in all, and
/// storing each resulting string with the running position of its assignment as the value. It takes
/// no input and returns nothing; its only effect is the new dictionary left in the static field.
/// </summary>
static void RemoveBuilder()
{
// The new dictionary is stored in the field before any entry is written, so code that reads
// nodeToken while this method is still running sees a partly filled map. No comparer is passed, so
// keys match by the default string equality, which is ordinal and case-sensitive.
nodeToken = new Dictionary<string, int>();
// The stored value is the zero-based position of the assignment in this sequence: the first string
// maps to 0, the next to 1, and so on up to 222. A null string from CleanVector would make the
// Dictionary indexer throw ArgumentNullException and stop the build with the map partly filled.
nodeToken[StubType.CleanVector(29100)] = 0;
nodeToken[StubType.CleanVector(29111)] = 1;
// CleanVector(29307) is passed again at position 140 further down. If it returns the same string
// both times, the later write wins, and after the method this key maps to 140, not 13.
nodeToken[StubType.CleanVector(29124)] = 2;
nodeToken[StubType.CleanVector(29141)] = 3;
nodeToken[StubType.CleanVector(29162)] = 4;
nodeToken[StubType.CleanVector(29175)] = 5;
nodeToken[StubType.CleanVector(29190)] = 6;
// Assignment order matters for lookups only when two calls yield the same key. For distinct keys,
// each value is fixed by its own line, whatever the order.
nodeToken[StubType.CleanVector(29991)] = 7;
nodeToken[StubType.CleanVector(29230)] = 8;
nodeToken[StubType.CleanVector(29249)] = 9;
nodeToken[StubType.CleanVector(29270)] = 10;
nodeToken[StubType.CleanVector(29287)] = 11;
nodeToken[StubType.CleanVector(29296)] = 12;
nodeToken[StubType.CleanVector(29307)] = 13;
nodeToken[StubType.CleanVector(29320)] = 14;
nodeToken[StubType.CleanVector(29333)] = 15;
nodeToken[StubType.CleanVector(29344)] = 16;
nodeToken[StubType.CleanVector(29353)] = 17;
nodeToken[StubType.CleanVector(29360)] = 18;
nodeToken[StubType.CleanVector(29367)] = 19;
nodeToken[StubType.CleanVector(29378)] = 20;
nodeToken[StubType.CleanVector(29387)] = 21;
nodeToken[StubType.CleanVector(29396)] = 22;
nodeToken[StubType.CleanVector(29403)] = 23;
nodeToken[StubType.CleanVector(29414)] = 24;
nodeToken[StubType.CleanVector(29425)] = 25;
nodeToken[StubType.CleanVector(29434)] = 26;
nodeToken[StubType.CleanVector(29445)] = 27;
nodeToken[StubType.CleanVector(29464)] = 28;
nodeToken[StubType.CleanVector(29473)] = 29;
nodeToken[StubType.CleanVector(29484)] = 30;
nodeToken[StubType.CleanVector(29499)] = 31;
nodeToken[StubType.CleanVector(29516)] = 32;
nodeToken[StubType.CleanVector(29521)] = 33;
nodeToken[StubType.CleanVector(29524)] = 34;
nodeToken[StubType.CleanVector(29527)] = 35;
nodeToken[StubType.CleanVector(29530)] = 36;
nodeToken[StubType.CleanVector(29533)] = 37;
nodeToken[StubType.CleanVector(29536)] = 38;
nodeToken[StubType.CleanVector(29539)] = 39;
nodeToken[StubType.CleanVector(29542)] = 40;
nodeToken[StubType.CleanVector(29545)] = 41;
nodeToken[StubType.CleanVector(29548)] = 42;
nodeToken[StubType.CleanVector(29551)] = 43;
nodeToken[StubType.CleanVector(29554)] = 44;
nodeToken[StubType.CleanVector(29557)] = 45;
nodeToken[StubType.CleanVector(29560)] = 46;
nodeToken[StubType.CleanVector(29563)] = 47;
nodeToken[StubType.CleanVector(29566)] = 48;
nodeToken[StubType.CleanVector(29569)] = 49;
nodeToken[StubType.CleanVector(29572)] = 50;
nodeToken[StubType.CleanVector(29575)] = 51;
nodeToken[StubType.CleanVector(29578)] = 52;
nodeToken[StubType.CleanVector(29581)] = 53;
nodeToken[StubType.CleanVector(29584)] = 54;
nodeToken[StubType.CleanVector(29587)] = 55;
nodeToken[StubType.CleanVector(29590)] = 56;
nodeToken[StubType.CleanVector(29593)] = 57;
nodeToken[StubType.CleanVector(29596)] = 58;
nodeToken[StubType.CleanVector(29599)] = 59;
// Lookups through the indexer throw KeyNotFoundException for any string that no call here
// produced. The table maps only these strings, each to one value in the range 0 to 222.
nodeToken[StubType.CleanVector(29622)] = 60;
nodeToken[StubType.CleanVector(29641)] = 61;
nodeToken[StubType.CleanVector(29666)] = 62;
nodeToken[StubType.CleanVector(29689)] = 63;
nodeToken[StubType.CleanVector(30413)] = 64;
nodeToken[StubType.CleanVector(29729)] = 65;
nodeToken[StubType.CleanVector(29732)] = 66;
nodeToken[StubType.CleanVector(29735)] = 67;
nodeToken[StubType.CleanVector(29738)] = 68;
nodeToken[StubType.CleanVector(29741)] = 69;
nodeToken[StubType.CleanVector(29744)] = 70;
nodeToken[StubType.CleanVector(29747)] = 71;
nodeToken[StubType.CleanVector(29750)] = 72;
nodeToken[StubType.CleanVector(29753)] = 73;
nodeToken[StubType.CleanVector(29756)] = 74;
nodeToken[StubType.CleanVector(29759)] = 75;
nodeToken[StubType.CleanVector(29762)] = 76;
nodeToken[StubType.CleanVector(29765)] = 77;
nodeToken[StubType.CleanVector(29768)] = 78;
nodeToken[StubType.CleanVector(29771)] = 79;
nodeToken[StubType.CleanVector(29774)] = 80;
nodeToken[StubType.CleanVector(29777)] = 81;
nodeToken[StubType.CleanVector(29780)] = 82;
nodeToken[StubType.CleanVector(29783)] = 83;
nodeToken[StubType.CleanVector(29786)] = 84;
nodeToken[StubType.CleanVector(29789)] = 85;
nodeToken[StubType.CleanVector(29792)] = 86;
nodeToken[StubType.CleanVector(29795)] = 87;
nodeToken[StubType.CleanVector(29798)] = 88;
nodeToken[StubType.CleanVector(29801)] = 89;
nodeToken[StubType.CleanVector(29804)] = 90;
nodeToken[StubType.CleanVector(29807)] = 91;
nodeToken[StubType.CleanVector(29826)] = 92;
nodeToken[StubType.CleanVector(29833)] = 93;
nodeToken[StubType.CleanVector(29854)] = 94;
// First of seven calls with argument 30225, at positions 95, 97, 109, 111, 112, 117 and 125. Each
// later write replaces the stored value, so this key ends up holding 125.
nodeToken[StubType.CleanVector(30225)] = 95;
nodeToken[StubType.CleanVector(36199)] = 96;
// Second write for 30225. It replaces the 95 stored two assignments earlier with 97, and the key
// still does not add a new entry.
nodeToken[StubType.CleanVector(30225)] = 97;
nodeToken[StubType.CleanVector(30238)] = 98;
nodeToken[StubType.CleanVector(29946)] = 99;
nodeToken[StubType.CleanVector(30267)] = 100;
nodeToken[StubType.CleanVector(30348)] = 101;
nodeToken[StubType.CleanVector(30145)] = 102;
nodeToken[StubType.CleanVector(30158)] = 103;
nodeToken[StubType.CleanVector(30435)] = 104;
nodeToken[StubType.CleanVector(30365)] = 105;
nodeToken[StubType.CleanVector(31459)] = 106;
nodeToken[StubType.CleanVector(30066)] = 107;
nodeToken[StubType.CleanVector(30667)] = 108;
// Third write for 30225: the value becomes 109. The writes at positions 95 and 97 now leave no
// trace in the map.
nodeToken[StubType.CleanVector(30225)] = 109;
nodeToken[StubType.CleanVector(31572)] = 110;
// The fourth and fifth writes for 30225 come back to back here and on the next line. They set 111
// and then 112, and the dictionary's Count does not change.
nodeToken[StubType.CleanVector(30225)] = 111;
nodeToken[StubType.CleanVector(30225)] = 112;
nodeToken[StubType.CleanVector(29710)] = 113;
nodeToken[StubType.CleanVector(29209)] = 114;
nodeToken[StubType.CleanVector(30014)] = 115;
nodeToken[StubType.CleanVector(30292)] = 116;
// Sixth write for 30225 sets 117. One more write follows at position 125.
nodeToken[StubType.CleanVector(30225)] = 117;
nodeToken[StubType.CleanVector(30132)] = 118;
nodeToken[StubType.CleanVector(30600)] = 119;
nodeToken[StubType.CleanVector(30456)] = 120;
nodeToken[StubType.CleanVector(30820)] = 121;
nodeToken[StubType.CleanVector(31924)] = 122;
nodeToken[StubType.CleanVector(30093)] = 123;
nodeToken[StubType.CleanVector(30745)] = 124;
// Last write for 30225, so this key finally maps to 125. The values 95, 97, 109, 111, 112 and 117
// cannot be returned for this key once the method finishes.
nodeToken[StubType.CleanVector(30225)] = 125;
nodeToken[StubType.CleanVector(32037)] = 126;
nodeToken[StubType.CleanVector(31553)] = 127;
nodeToken[StubType.CleanVector(29875)] = 128;
nodeToken[StubType.CleanVector(29896)] = 129;
nodeToken[StubType.CleanVector(29905)] = 130;
nodeToken[StubType.CleanVector(29974)] = 131;
nodeToken[StubType.CleanVector(29939)] = 132;
nodeToken[StubType.CleanVector(30925)] = 133;
nodeToken[StubType.CleanVector(29959)] = 134;
nodeToken[StubType.CleanVector(30510)] = 135;
nodeToken[StubType.CleanVector(31101)] = 136;
nodeToken[StubType.CleanVector(30618)] = 137;
nodeToken[StubType.CleanVector(30039)] = 138;
nodeToken[StubType.CleanVector(30794)] = 139;
// Second call with 29307, the same argument as position 13. Its value becomes 140 and no new entry
// is added, provided CleanVector returns the same string for the same argument.
nodeToken[StubType.CleanVector(29307)] = 140;
nodeToken[StubType.CleanVector(31018)] = 141;
nodeToken[StubType.CleanVector(30467)] = 142;
nodeToken[StubType.CleanVector(30944)] = 143;
nodeToken[StubType.CleanVector(30861)] = 144;
nodeToken[StubType.CleanVector(30995)] = 145;
nodeToken[StubType.CleanVector(31074)] = 146;
nodeToken[StubType.CleanVector(30424)] = 147;
nodeToken[StubType.CleanVector(30815)] = 148;
nodeToken[StubType.CleanVector(30206)] = 149;
nodeToken[StubType.CleanVector(30177)] = 150;
nodeToken[StubType.CleanVector(30536)] = 151;
nodeToken[StubType.CleanVector(30771)] = 152;
nodeToken[StubType.CleanVector(30672)] = 153;
nodeToken[StubType.CleanVector(30319)] = 154;
nodeToken[StubType.CleanVector(30891)] = 155;
nodeToken[StubType.CleanVector(30846)] = 156;
nodeToken[StubType.CleanVector(30968)] = 157;
nodeToken[StubType.CleanVector(30388)] = 158;
nodeToken[StubType.CleanVector(31175)] = 159;
nodeToken[StubType.CleanVector(31120)] = 160;
nodeToken[StubType.CleanVector(31133)] = 161;
nodeToken[StubType.CleanVector(31199)] = 162;
nodeToken[StubType.CleanVector(31156)] = 163;
nodeToken[StubType.CleanVector(31188)] = 164;
nodeToken[StubType.CleanVector(30613)] = 165;
nodeToken[StubType.CleanVector(31212)] = 166;
nodeToken[StubType.CleanVector(31284)] = 167;
nodeToken[StubType.CleanVector(31229)] = 168;
nodeToken[StubType.CleanVector(31242)] = 169;
nodeToken[StubType.CleanVector(31265)] = 170;
nodeToken[StubType.CleanVector(31352)] = 171;
nodeToken[StubType.CleanVector(31297)] = 172;
nodeToken[StubType.CleanVector(31310)] = 173;
nodeToken[StubType.CleanVector(31333)] = 174;
nodeToken[StubType.CleanVector(30839)] = 175;
nodeToken[StubType.CleanVector(31365)] = 176;
nodeToken[StubType.CleanVector(31433)] = 177;
nodeToken[StubType.CleanVector(31378)] = 178;
nodeToken[StubType.CleanVector(31391)] = 179;
nodeToken[StubType.CleanVector(31446)] = 180;
nodeToken[StubType.CleanVector(31414)] = 181;
nodeToken[StubType.CleanVector(31057)] = 182;
nodeToken[StubType.CleanVector(30654)] = 183;
nodeToken[StubType.CleanVector(31527)] = 184;
nodeToken[StubType.CleanVector(31472)] = 185;
nodeToken[StubType.CleanVector(31485)] = 186;
nodeToken[StubType.CleanVector(31508)] = 187;
nodeToken[StubType.CleanVector(31540)] = 188;
nodeToken[StubType.CleanVector(30880)] = 189;
nodeToken[StubType.CleanVector(30750)] = 190;
nodeToken[StubType.CleanVector(31640)] = 191;
nodeToken[StubType.CleanVector(31585)] = 192;
nodeToken[StubType.CleanVector(31598)] = 193;
nodeToken[StubType.CleanVector(31664)] = 194;
nodeToken[StubType.CleanVector(31621)] = 195;
nodeToken[StubType.CleanVector(31653)] = 196;
nodeToken[StubType.CleanVector(30697)] = 197;
nodeToken[StubType.CleanVector(31677)] = 198;
nodeToken[StubType.CleanVector(31749)] = 199;
nodeToken[StubType.CleanVector(31694)] = 200;
nodeToken[StubType.CleanVector(31707)] = 201;
nodeToken[StubType.CleanVector(31730)] = 202;
nodeToken[StubType.CleanVector(31817)] = 203;
nodeToken[StubType.CleanVector(31762)] = 204;
nodeToken[StubType.CleanVector(31775)] = 205;
nodeToken[StubType.CleanVector(31798)] = 206;
nodeToken[StubType.CleanVector(31050)] = 207;
nodeToken[StubType.CleanVector(31830)] = 208;
nodeToken[StubType.CleanVector(31898)] = 209;
nodeToken[StubType.CleanVector(31843)] = 210;
nodeToken[StubType.CleanVector(31856)] = 211;
nodeToken[StubType.CleanVector(31911)] = 212;
nodeToken[StubType.CleanVector(31879)] = 213;
nodeToken[StubType.CleanVector(30912)] = 214;
nodeToken[StubType.CleanVector(30732)] = 215;
nodeToken[StubType.CleanVector(31992)] = 216;
nodeToken[StubType.CleanVector(31937)] = 217;
nodeToken[StubType.CleanVector(31950)] = 218;
nodeToken[StubType.CleanVector(31973)] = 219;
nodeToken[StubType.CleanVector(32005)] = 220;
nodeToken[StubType.CleanVector(30957)] = 221;
// Final assignment, value 222. Of the 223 writes, six repeat argument 30225 and one repeats 29307.
// With equal strings for equal arguments, the map therefore holds at most 223 − 7 = 216 entries,
// and fewer if different arguments yield the same string.
nodeToken[StubType.CleanVector(32018)] = 222;
}

/// <summary>
/// Rebuilds lockCollection with the same 223 CleanVector calls, in the same order and with the same
/// values as RemoveBuilder. The repeated arguments, overwrites and final entry count traced for
/// nodeToken apply here too. Running one method does not fill the other field, so each table needs
/// its own method called before it is read.
/// </summary>
static void JoinGroup()
{
// As in RemoveBuilder, the empty dictionary is published to the static field before it is filled,
// and keys use ordinal, case-sensitive string equality. A second call replaces the field with a
// new map. Code that kept a reference to the old map keeps reading the old entries.
lockCollection = new Dictionary<string, int>();
// Values again count assignments from 0, so for any key the value here equals the value
// RemoveBuilder stores in nodeToken.
lockCollection[StubType.CleanVector(29100)] = 0;
lockCollection[StubType.CleanVector(29111)] = 1;
lockCollection[StubType.CleanVector(29124)] = 2;
lockCollection[StubType.CleanVector(29141)] = 3;
lockCollection[StubType.CleanVector(29162)] = 4;
lockCollection[StubType.CleanVector(29175)] = 5;
lockCollection[StubType.CleanVector(29190)] = 6;
lockCollection[StubType.CleanVector(29991)] = 7;
lockCollection[StubType.CleanVector(29230)] = 8;
lockCollection[StubType.CleanVector(29249)] = 9;
lockCollection[StubType.CleanVector(29270)] = 10;
lockCollection[StubType.CleanVector(29287)] = 11;
lockCollection[StubType.CleanVector(29296)] = 12;
// Argument 29307 returns at position 140 below, so with a deterministic CleanVector this key ends
// at 140 in lockCollection as well.
lockCollection[StubType.CleanVector(29307)] = 13;
lockCollection[StubType.CleanVector(29320)] = 14;
lockCollection[StubType.CleanVector(29333)] = 15;
lockCollection[StubType.CleanVector(29344)] = 16;
lockCollection[StubType.CleanVector(29353)] = 17;
lockCollection[StubType.CleanVector(29360)] = 18;
lockCollection[StubType.CleanVector(29367)] = 19;
lockCollection[StubType.CleanVector(29378)] = 20;
lockCollection[StubType.CleanVector(29387)] = 21;
lockCollection[StubType.CleanVector(29396)] = 22;
lockCollection[StubType.CleanVector(29403)] = 23;
lockCollection[StubType.CleanVector(29414)] = 24;
lockCollection[StubType.CleanVector(29425)] = 25;
lockCollection[StubType.CleanVector(29434)] = 26;
lockCollection[StubType.CleanVector(29445)] = 27;
lockCollection[StubType.CleanVector(29464)] = 28;
lockCollection[StubType.CleanVector(29473)] = 29;
lockCollection[StubType.CleanVector(29484)] = 30;
lockCollection[StubType.CleanVector(29499)] = 31;
lockCollection[StubType.CleanVector(29516)] = 32;
lockCollection[StubType.CleanVector(29521)] = 33;
lockCollection[StubType.CleanVector(29524)] = 34;
lockCollection[StubType.CleanVector(29527)] = 35;
lockCollection[StubType.CleanVector(29530)] = 36;
lockCollection[StubType.CleanVector(29533)] = 37;
lockCollection[StubType.CleanVector(29536)] = 38;
lockCollection[StubType.CleanVector(29539)] = 39;
lockCollection[StubType.CleanVector(29542)] = 40;
lockCollection[StubType.CleanVector(29545)] = 41;
lockCollection[StubType.CleanVector(29548)] = 42;
lockCollection[StubType.CleanVector(29551)] = 43;
lockCollection[StubType.CleanVector(29554)] = 44;
lockCollection[StubType.CleanVector(29557)] = 45;
lockCollection[StubType.CleanVector(29560)] = 46;
lockCollection[StubType.CleanVector(29563)] = 47;
lockCollection[StubType.CleanVector(29566)] = 48;
lockCollection[StubType.CleanVector(29569)] = 49;
lockCollection[StubType.CleanVector(29572)] = 50;
lockCollection[StubType.CleanVector(29575)] = 51;
lockCollection[StubType.CleanVector(29578)] = 52;
lockCollection[StubType.CleanVector(29581)] = 53;
lockCollection[StubType.CleanVector(29584)] = 54;
lockCollection[StubType.CleanVector(29587)] = 55;
lockCollection[StubType.CleanVector(29590)] = 56;
lockCollection[StubType.CleanVector(29593)] = 57;
lockCollection[StubType.CleanVector(29596)] = 58;
lockCollection[StubType.CleanVector(29599)] = 59;
lockCollection[StubType.CleanVector(29622)] = 60;
lockCollection[StubType.CleanVector(29641)] = 61;
lockCollection[StubType.CleanVector(29666)] = 62;
lockCollection[StubType.CleanVector(29689)] = 63;
lockCollection[StubType.CleanVector(30413)] = 64;
lockCollection[StubType.CleanVector(29729)] = 65;
lockCollection[StubType.CleanVector(29732)] = 66;
lockCollection[StubType.CleanVector(29735)] = 67;
lockCollection[StubType.CleanVector(29738)] = 68;
lockCollection[StubType.CleanVector(29741)] = 69;
lockCollection[StubType.CleanVector(29744)] = 70;
lockCollection[StubType.CleanVector(29747)] = 71;
lockCollection[StubType.CleanVector(29750)] = 72;
lockCollection[StubType.CleanVector(29753)] = 73;
lockCollection[StubType.CleanVector(29756)] = 74;
lockCollection[StubType.CleanVector(29759)] = 75;
lockCollection[StubType.CleanVector(29762)] = 76;
lockCollection[StubType.CleanVector(29765)] = 77;
lockCollection[StubType.CleanVector(29768)] = 78;
lockCollection[StubType.CleanVector(29771)] = 79;
lockCollection[StubType.CleanVector(29774)] = 80;
lockCollection[StubType.CleanVector(29777)] = 81;
lockCollection[StubType.CleanVector(29780)] = 82;
lockCollection[StubType.CleanVector(29783)] = 83;
lockCollection[StubType.CleanVector(29786)] = 84;
lockCollection[StubType.CleanVector(29789)] = 85;
lockCollection[StubType.CleanVector(29792)] = 86;
lockCollection[StubType.CleanVector(29795)] = 87;
lockCollection[StubType.CleanVector(29798)] = 88;
lockCollection[StubType.CleanVector(29801)] = 89;
lockCollection[StubType.CleanVector(29804)] = 90;
lockCollection[StubType.CleanVector(29807)] = 91;
lockCollection[StubType.CleanVector(29826)] = 92;
lockCollection[StubType.CleanVector(29833)] = 93;
lockCollection[StubType.CleanVector(29854)] = 94;
// Start of the seven writes for argument 30225 (positions 95, 97, 109, 111, 112, 117, 125). Only
// the last value stays in the map.
lockCollection[StubType.CleanVector(30225)] = 95;
lockCollection[StubType.CleanVector(36199)] = 96;
lockCollection[StubType.CleanVector(30225)] = 97;
lockCollection[StubType.CleanVector(30238)] = 98;
lockCollection[StubType.CleanVector(29946)] = 99;
lockCollection[StubType.CleanVector(30267)] = 100;
lockCollection[StubType.CleanVector(30348)] = 101;
lockCollection[StubType.CleanVector(30145)] = 102;
lockCollection[StubType.CleanVector(30158)] = 103;
lockCollection[StubType.CleanVector(30435)] = 104;
lockCollection[StubType.CleanVector(30365)] = 105;
lockCollection[StubType.CleanVector(31459)] = 106;
lockCollection[StubType.CleanVector(30066)] = 107;
lockCollection[StubType.CleanVector(30667)] = 108;
// Third of the seven 30225 writes; the value moves from 97 to 109.
lockCollection[StubType.CleanVector(30225)] = 109;
lockCollection[StubType.CleanVector(31572)] = 110;
lockCollection[StubType.CleanVector(30225)] = 111;
lockCollection[StubType.CleanVector(30225)] = 112;
lockCollection[StubType.CleanVector(29710)] = 113;
lockCollection[StubType.CleanVector(29209)] = 114;
lockCollection[StubType.CleanVector(30014)] = 115;
lockCollection[StubType.CleanVector(30292)] = 116;
lockCollection[StubType.CleanVector(30225)] = 117;
lockCollection[StubType.CleanVector(30132)] = 118;
lockCollection[StubType.CleanVector(30600)] = 119;
lockCollection[StubType.CleanVector(30456)] = 120;
lockCollection[StubType.CleanVector(30820)] = 121;
lockCollection[StubType.CleanVector(31924)] = 122;
lockCollection[StubType.CleanVector(30093)] = 123;
lockCollection[StubType.CleanVector(30745)] = 124;
// Last 30225 write: this key settles on 125 in lockCollection, matching nodeToken.
lockCollection[StubType.CleanVector(30225)] = 125;
lockCollection[StubType.CleanVector(32037)] = 126;
lockCollection[StubType.CleanVector(31553)] = 127;
lockCollection[StubType.CleanVector(29875)] = 128;
lockCollection[StubType.CleanVector(29896)] = 129;
lockCollection[StubType.CleanVector(29905)] = 130;
lockCollection[StubType.CleanVector(29974)] = 131;
lockCollection[StubType.CleanVector(29939)] = 132;
lockCollection[StubType.CleanVector(30925)] = 133;
lockCollection[StubType.CleanVector(29959)] = 134;
lockCollection[StubType.CleanVector(30510)] = 135;
lockCollection[StubType.CleanVector(31101)] = 136;
lockCollection[StubType.CleanVector(30618)] = 137;
lockCollection[StubType.CleanVector(30039)] = 138;
lockCollection[StubType.CleanVector(30794)] = 139;
// Repeat of 29307: the value set at position 13 is replaced with 140, and the entry count does not
// grow.
lockCollection[StubType.CleanVector(29307)] = 140;
lockCollection[StubType.CleanVector(31018)] = 141;
lockCollection[StubType.CleanVector(30467)] = 142;
lockCollection[StubType.CleanVector(30944)] = 143;
lockCollection[StubType.CleanVector(30861)] = 144;
lockCollection[StubType.CleanVector(30995)] = 145;
lockCollection[StubType.CleanVector(31074)] = 146;
lockCollection[StubType.CleanVector(30424)] = 147;
lockCollection[StubType.CleanVector(30815)] = 148;
lockCollection[StubType.CleanVector(30206)] = 149;
lockCollection[StubType.CleanVector(30177)] = 150;
lockCollection[StubType.CleanVector(30536)] = 151;
lockCollection[StubType.CleanVector(30771)] = 152;
lockCollection[StubType.CleanVector(30672)] = 153;
lockCollection[StubType.CleanVector(30319)] = 154;
lockCollection[StubType.CleanVector(30891)] = 155;
lockCollection[StubType.CleanVector(30846)] = 156;
lockCollection[StubType.CleanVector(30968)] = 157;
lockCollection[StubType.CleanVector(30388)] = 158;
lockCollection[StubType.CleanVector(31175)] = 159;
lockCollection[StubType.CleanVector(31120)] = 160;
lockCollection[StubType.CleanVector(31133)] = 161;
lockCollection[StubType.CleanVector(31199)] = 162;
lockCollection[StubType.CleanVector(31156)] = 163;
lockCollection[StubType.CleanVector(31188)] = 164;
lockCollection[StubType.CleanVector(30613)] = 165;
lockCollection[StubType.CleanVector(31212)] = 166;
lockCollection[StubType.CleanVector(31284)] = 167;
lockCollection[StubType.CleanVector(31229)] = 168;
lockCollection[StubType.CleanVector(31242)] = 169;
lockCollection[StubType.CleanVector(31265)] = 170;
lockCollection[StubType.CleanVector(31352)] = 171;
lockCollection[StubType.CleanVector(31297)] = 172;
lockCollection[StubType.CleanVector(31310)] = 173;
lockCollection[StubType.CleanVector(31333)] = 174;
lockCollection[StubType.CleanVector(30839)] = 175;
lockCollection[StubType.CleanVector(31365)] = 176;
lockCollection[StubType.CleanVector(31433)] = 177;
lockCollection[StubType.CleanVector(31378)] = 178;
lockCollection[StubType.CleanVector(31391)] = 179;
lockCollection[StubType.CleanVector(31446)] = 180;
lockCollection[StubType.CleanVector(31414)] = 181;
lockCollection[StubType.CleanVector(31057)] = 182;
lockCollection[StubType.CleanVector(30654)] = 183;
lockCollection[StubType.CleanVector(31527)] = 184;
lockCollection[StubType.CleanVector(31472)] = 185;
lockCollection[StubType.CleanVector(31485)] = 186;
lockCollection[StubType.CleanVector(31508)] = 187;
lockCollection[StubType.CleanVector(31540)] = 188;
lockCollection[StubType.CleanVector(30880)] = 189;
lockCollection[StubType.CleanVector(30750)] = 190;
lockCollection[StubType.CleanVector(31640)] = 191;
lockCollection[StubType.CleanVector(31585)] = 192;
lockCollection[StubType.CleanVector(31598)] = 193;
lockCollection[StubType.CleanVector(31664)] = 194;
lockCollection[StubType.CleanVector(31621)] = 195;
lockCollection[StubType.CleanVector(31653)] = 196;
lockCollection[StubType.CleanVector(30697)] = 197;
lockCollection[StubType.CleanVector(31677)] = 198;
lockCollection[StubType.CleanVector(31749)] = 199;
lockCollection[StubType.CleanVector(31694)] = 200;
lockCollection[StubType.CleanVector(31707)] = 201;
lockCollection[StubType.CleanVector(31730)] = 202;
lockCollection[StubType.CleanVector(31817)] = 203;
lockCollection[StubType.CleanVector(31762)] = 204;
lockCollection[StubType.CleanVector(31775)] = 205;
lockCollection[StubType.CleanVector(31798)] = 206;
lockCollection[StubType.CleanVector(31050)] = 207;
lockCollection[StubType.CleanVector(31830)] = 208;
lockCollection[StubType.CleanVector(31898)] = 209;
lockCollection[StubType.CleanVector(31843)] = 210;
lockCollection[StubType.CleanVector(31856)] = 211;
lockCollection[StubType.CleanVector(31911)] = 212;
lockCollection[StubType.CleanVector(31879)] = 213;
lockCollection[StubType.CleanVector(30912)] = 214;
lockCollection[StubType.CleanVector(30732)] = 215;
lockCollection[StubType.CleanVector(31992)] = 216;
lockCollection[StubType.CleanVector(31937)] = 217;
lockCollection[StubType.CleanVector(31950)] = 218;
lockCollection[StubType.CleanVector(31973)] = 219;
lockCollection[StubType.CleanVector(32005)] = 220;
lockCollection[StubType.CleanVector(30957)] = 221;
// Final entry, value 222. lockCollection now holds at most 216 distinct keys, the same count and
// contents as nodeToken after RemoveBuilder when CleanVector returns the same string for the same
// argument.
lockCollection[StubType.CleanVector(32018)] = 222;
}

    }
}
