/*
 * Builds two static lookup tables that map strings returned by IconManager.UpdateDrive to integer
 * indices. Each method allocates a new Dictionary<string, int>, stores it in its own static field,
 * and then makes 223 indexer writes whose values run from 0 to 222 in list order. As written, the
 * two methods pass the same arguments in the same order with the same values, so after both run
 * the two fields refer to equal but separate dictionaries. Neither method reads its field before
 * replacing it, so each call discards whatever the field held before and rebuilds the table from
 * nothing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class MemoryAttribute : MenuItemSite
    {
        /// <summary>
        /// Rebuilds userDataHandle from scratch. It takes no input and returns nothing; its only
        /// effect is replacing the static field, so callers see the result through userDataHandle
        /// rather than a return value. Every key is whatever IconManager.UpdateDrive returns for
        /// the listed argument, so the keys a lookup can hit depend entirely on that method.
        /// </summary>
        private static void InsertNode()
        {
            // The new dictionary is stored in the field before any entry is added, so the field
            // already points at a partly filled table while the writes below run. With no comparer
            // given, string keys use the default equality comparer, which compares ordinally, so a
            // later lookup must match the returned text exactly, including case.
            userDataHandle = new Dictionary<string, int>();
            // Values are written in ascending order starting at 0, so for a key written only once,
            // the value equals its zero-based position in this list. For example, the third write,
            // with argument 29124, stores 2. The indexer setter adds a missing key or overwrites
            // an existing one instead of throwing, and it throws ArgumentNullException if
            // UpdateDrive returns null.
            userDataHandle[IconManager.UpdateDrive(29100)] = 0;
            userDataHandle[IconManager.UpdateDrive(29111)] = 1;
            userDataHandle[IconManager.UpdateDrive(29124)] = 2;
            userDataHandle[IconManager.UpdateDrive(29141)] = 3;
            userDataHandle[IconManager.UpdateDrive(29162)] = 4;
            userDataHandle[IconManager.UpdateDrive(29175)] = 5;
            userDataHandle[IconManager.UpdateDrive(29190)] = 6;
            // The arguments are not sorted: this write passes 29991 between 29190 and 29230. The
            // stored index therefore follows the entry's position in the list, not the size of the
            // argument.
            userDataHandle[IconManager.UpdateDrive(29991)] = 7;
            userDataHandle[IconManager.UpdateDrive(29230)] = 8;
            userDataHandle[IconManager.UpdateDrive(29249)] = 9;
            userDataHandle[IconManager.UpdateDrive(29270)] = 10;
            userDataHandle[IconManager.UpdateDrive(29287)] = 11;
            userDataHandle[IconManager.UpdateDrive(29296)] = 12;
            userDataHandle[IconManager.UpdateDrive(29307)] = 13;
            userDataHandle[IconManager.UpdateDrive(29320)] = 14;
            userDataHandle[IconManager.UpdateDrive(29333)] = 15;
            userDataHandle[IconManager.UpdateDrive(29344)] = 16;
            userDataHandle[IconManager.UpdateDrive(29353)] = 17;
            userDataHandle[IconManager.UpdateDrive(29360)] = 18;
            userDataHandle[IconManager.UpdateDrive(29367)] = 19;
            userDataHandle[IconManager.UpdateDrive(29378)] = 20;
            userDataHandle[IconManager.UpdateDrive(29387)] = 21;
            userDataHandle[IconManager.UpdateDrive(29396)] = 22;
            userDataHandle[IconManager.UpdateDrive(29403)] = 23;
            userDataHandle[IconManager.UpdateDrive(29414)] = 24;
            userDataHandle[IconManager.UpdateDrive(29425)] = 25;
            userDataHandle[IconManager.UpdateDrive(29434)] = 26;
            userDataHandle[IconManager.UpdateDrive(29445)] = 27;
            userDataHandle[IconManager.UpdateDrive(29464)] = 28;
            userDataHandle[IconManager.UpdateDrive(29473)] = 29;
            userDataHandle[IconManager.UpdateDrive(29484)] = 30;
            userDataHandle[IconManager.UpdateDrive(29499)] = 31;
            userDataHandle[IconManager.UpdateDrive(29516)] = 32;
            // From here to value 59, the argument rises by 3 per entry while the value rises by 1.
            // Inserting or removing any entry shifts every later value by one, so integers already
            // saved from an earlier build would then resolve to different keys.
            userDataHandle[IconManager.UpdateDrive(29521)] = 33;
            userDataHandle[IconManager.UpdateDrive(29524)] = 34;
            userDataHandle[IconManager.UpdateDrive(29527)] = 35;
            userDataHandle[IconManager.UpdateDrive(29530)] = 36;
            userDataHandle[IconManager.UpdateDrive(29533)] = 37;
            userDataHandle[IconManager.UpdateDrive(29536)] = 38;
            userDataHandle[IconManager.UpdateDrive(29539)] = 39;
            userDataHandle[IconManager.UpdateDrive(29542)] = 40;
            userDataHandle[IconManager.UpdateDrive(29545)] = 41;
            userDataHandle[IconManager.UpdateDrive(29548)] = 42;
            userDataHandle[IconManager.UpdateDrive(29551)] = 43;
            userDataHandle[IconManager.UpdateDrive(29554)] = 44;
            userDataHandle[IconManager.UpdateDrive(29557)] = 45;
            userDataHandle[IconManager.UpdateDrive(29560)] = 46;
            userDataHandle[IconManager.UpdateDrive(29563)] = 47;
            userDataHandle[IconManager.UpdateDrive(29566)] = 48;
            userDataHandle[IconManager.UpdateDrive(29569)] = 49;
            userDataHandle[IconManager.UpdateDrive(29572)] = 50;
            userDataHandle[IconManager.UpdateDrive(29575)] = 51;
            userDataHandle[IconManager.UpdateDrive(29578)] = 52;
            userDataHandle[IconManager.UpdateDrive(29581)] = 53;
            userDataHandle[IconManager.UpdateDrive(29584)] = 54;
            userDataHandle[IconManager.UpdateDrive(29587)] = 55;
            userDataHandle[IconManager.UpdateDrive(29590)] = 56;
            userDataHandle[IconManager.UpdateDrive(29593)] = 57;
            userDataHandle[IconManager.UpdateDrive(29596)] = 58;
            userDataHandle[IconManager.UpdateDrive(29599)] = 59;
            userDataHandle[IconManager.UpdateDrive(29622)] = 60;
            userDataHandle[IconManager.UpdateDrive(29641)] = 61;
            userDataHandle[IconManager.UpdateDrive(29666)] = 62;
            userDataHandle[IconManager.UpdateDrive(29689)] = 63;
            // Value 64 is fed 30413, well outside the run around it. Only the returned key
            // matters: if it equals a key written elsewhere, one of the two writes replaces the
            // other.
            userDataHandle[IconManager.UpdateDrive(30413)] = 64;
            userDataHandle[IconManager.UpdateDrive(29729)] = 65;
            userDataHandle[IconManager.UpdateDrive(29732)] = 66;
            userDataHandle[IconManager.UpdateDrive(29735)] = 67;
            userDataHandle[IconManager.UpdateDrive(29738)] = 68;
            userDataHandle[IconManager.UpdateDrive(29741)] = 69;
            userDataHandle[IconManager.UpdateDrive(29744)] = 70;
            userDataHandle[IconManager.UpdateDrive(29747)] = 71;
            userDataHandle[IconManager.UpdateDrive(29750)] = 72;
            userDataHandle[IconManager.UpdateDrive(29753)] = 73;
            userDataHandle[IconManager.UpdateDrive(29756)] = 74;
            userDataHandle[IconManager.UpdateDrive(29759)] = 75;
            userDataHandle[IconManager.UpdateDrive(29762)] = 76;
            userDataHandle[IconManager.UpdateDrive(29765)] = 77;
            userDataHandle[IconManager.UpdateDrive(29768)] = 78;
            userDataHandle[IconManager.UpdateDrive(29771)] = 79;
            userDataHandle[IconManager.UpdateDrive(29774)] = 80;
            userDataHandle[IconManager.UpdateDrive(29777)] = 81;
            userDataHandle[IconManager.UpdateDrive(29780)] = 82;
            userDataHandle[IconManager.UpdateDrive(29783)] = 83;
            userDataHandle[IconManager.UpdateDrive(29786)] = 84;
            userDataHandle[IconManager.UpdateDrive(29789)] = 85;
            userDataHandle[IconManager.UpdateDrive(29792)] = 86;
            userDataHandle[IconManager.UpdateDrive(29795)] = 87;
            userDataHandle[IconManager.UpdateDrive(29798)] = 88;
            userDataHandle[IconManager.UpdateDrive(29801)] = 89;
            userDataHandle[IconManager.UpdateDrive(29804)] = 90;
            userDataHandle[IconManager.UpdateDrive(29807)] = 91;
            userDataHandle[IconManager.UpdateDrive(29826)] = 92;
            userDataHandle[IconManager.UpdateDrive(29833)] = 93;
            userDataHandle[IconManager.UpdateDrive(29854)] = 94;
            // Argument 30225 appears here for value 95 and again for 97, 109, 111, 112, 117 and
            // 125. If UpdateDrive returns equal strings for equal arguments, each of these writes
            // replaces the previous one. That key then ends up mapped to 125, and none of the
            // other six values can be reached through it.
            userDataHandle[IconManager.UpdateDrive(30225)] = 95;
            userDataHandle[IconManager.UpdateDrive(36199)] = 96;
            // This second use of 30225 overwrites the 95 stored two writes earlier with 97, under
            // the same condition, so the dictionary's Count does not grow on this line.
            userDataHandle[IconManager.UpdateDrive(30225)] = 97;
            userDataHandle[IconManager.UpdateDrive(30238)] = 98;
            userDataHandle[IconManager.UpdateDrive(29946)] = 99;
            userDataHandle[IconManager.UpdateDrive(30267)] = 100;
            userDataHandle[IconManager.UpdateDrive(30348)] = 101;
            userDataHandle[IconManager.UpdateDrive(30145)] = 102;
            userDataHandle[IconManager.UpdateDrive(30158)] = 103;
            userDataHandle[IconManager.UpdateDrive(30435)] = 104;
            userDataHandle[IconManager.UpdateDrive(30365)] = 105;
            userDataHandle[IconManager.UpdateDrive(31459)] = 106;
            userDataHandle[IconManager.UpdateDrive(30066)] = 107;
            userDataHandle[IconManager.UpdateDrive(30667)] = 108;
            // The third write with 30225. The intermediate values 97, 109, 111, 112 and 117 each
            // last only until the next write with that argument.
            userDataHandle[IconManager.UpdateDrive(30225)] = 109;
            userDataHandle[IconManager.UpdateDrive(31572)] = 110;
            userDataHandle[IconManager.UpdateDrive(30225)] = 111;
            userDataHandle[IconManager.UpdateDrive(30225)] = 112;
            userDataHandle[IconManager.UpdateDrive(29710)] = 113;
            userDataHandle[IconManager.UpdateDrive(29209)] = 114;
            userDataHandle[IconManager.UpdateDrive(30014)] = 115;
            userDataHandle[IconManager.UpdateDrive(30292)] = 116;
            userDataHandle[IconManager.UpdateDrive(30225)] = 117;
            userDataHandle[IconManager.UpdateDrive(30132)] = 118;
            userDataHandle[IconManager.UpdateDrive(30600)] = 119;
            userDataHandle[IconManager.UpdateDrive(30456)] = 120;
            userDataHandle[IconManager.UpdateDrive(30820)] = 121;
            userDataHandle[IconManager.UpdateDrive(31924)] = 122;
            userDataHandle[IconManager.UpdateDrive(30093)] = 123;
            userDataHandle[IconManager.UpdateDrive(30745)] = 124;
            // This is the last write made with 30225, which is why the traced key ends at 125
            // rather than at any earlier value. Reordering these lines would change which value
            // survives.
            userDataHandle[IconManager.UpdateDrive(30225)] = 125;
            userDataHandle[IconManager.UpdateDrive(32037)] = 126;
            userDataHandle[IconManager.UpdateDrive(31553)] = 127;
            // From value 128 onward, consecutive arguments jump back and forth rather than
            // climbing steadily. Finding the index assigned to a given argument therefore means
            // scanning the list, and the written order alone fixes each value.
            userDataHandle[IconManager.UpdateDrive(29875)] = 128;
            userDataHandle[IconManager.UpdateDrive(29896)] = 129;
            userDataHandle[IconManager.UpdateDrive(29905)] = 130;
            userDataHandle[IconManager.UpdateDrive(29974)] = 131;
            userDataHandle[IconManager.UpdateDrive(29939)] = 132;
            userDataHandle[IconManager.UpdateDrive(30925)] = 133;
            userDataHandle[IconManager.UpdateDrive(29959)] = 134;
            userDataHandle[IconManager.UpdateDrive(30510)] = 135;
            userDataHandle[IconManager.UpdateDrive(31101)] = 136;
            userDataHandle[IconManager.UpdateDrive(30618)] = 137;
            userDataHandle[IconManager.UpdateDrive(30039)] = 138;
            userDataHandle[IconManager.UpdateDrive(30794)] = 139;
            // Argument 29307 was already used for value 13. Under the same equal-strings
            // condition, this write leaves that key reading 140 after the method finishes, and no
            // key maps to 13, since every value is written exactly once.
            userDataHandle[IconManager.UpdateDrive(29307)] = 140;
            userDataHandle[IconManager.UpdateDrive(31018)] = 141;
            userDataHandle[IconManager.UpdateDrive(30467)] = 142;
            userDataHandle[IconManager.UpdateDrive(30944)] = 143;
            userDataHandle[IconManager.UpdateDrive(30861)] = 144;
            userDataHandle[IconManager.UpdateDrive(30995)] = 145;
            userDataHandle[IconManager.UpdateDrive(31074)] = 146;
            userDataHandle[IconManager.UpdateDrive(30424)] = 147;
            userDataHandle[IconManager.UpdateDrive(30815)] = 148;
            userDataHandle[IconManager.UpdateDrive(30206)] = 149;
            userDataHandle[IconManager.UpdateDrive(30177)] = 150;
            userDataHandle[IconManager.UpdateDrive(30536)] = 151;
            userDataHandle[IconManager.UpdateDrive(30771)] = 152;
            userDataHandle[IconManager.UpdateDrive(30672)] = 153;
            userDataHandle[IconManager.UpdateDrive(30319)] = 154;
            userDataHandle[IconManager.UpdateDrive(30891)] = 155;
            userDataHandle[IconManager.UpdateDrive(30846)] = 156;
            userDataHandle[IconManager.UpdateDrive(30968)] = 157;
            userDataHandle[IconManager.UpdateDrive(30388)] = 158;
            userDataHandle[IconManager.UpdateDrive(31175)] = 159;
            userDataHandle[IconManager.UpdateDrive(31120)] = 160;
            userDataHandle[IconManager.UpdateDrive(31133)] = 161;
            userDataHandle[IconManager.UpdateDrive(31199)] = 162;
            userDataHandle[IconManager.UpdateDrive(31156)] = 163;
            userDataHandle[IconManager.UpdateDrive(31188)] = 164;
            userDataHandle[IconManager.UpdateDrive(30613)] = 165;
            userDataHandle[IconManager.UpdateDrive(31212)] = 166;
            userDataHandle[IconManager.UpdateDrive(31284)] = 167;
            userDataHandle[IconManager.UpdateDrive(31229)] = 168;
            userDataHandle[IconManager.UpdateDrive(31242)] = 169;
            userDataHandle[IconManager.UpdateDrive(31265)] = 170;
            userDataHandle[IconManager.UpdateDrive(31352)] = 171;
            userDataHandle[IconManager.UpdateDrive(31297)] = 172;
            userDataHandle[IconManager.UpdateDrive(31310)] = 173;
            userDataHandle[IconManager.UpdateDrive(31333)] = 174;
            userDataHandle[IconManager.UpdateDrive(30839)] = 175;
            userDataHandle[IconManager.UpdateDrive(31365)] = 176;
            userDataHandle[IconManager.UpdateDrive(31433)] = 177;
            userDataHandle[IconManager.UpdateDrive(31378)] = 178;
            userDataHandle[IconManager.UpdateDrive(31391)] = 179;
            userDataHandle[IconManager.UpdateDrive(31446)] = 180;
            userDataHandle[IconManager.UpdateDrive(31414)] = 181;
            userDataHandle[IconManager.UpdateDrive(31057)] = 182;
            userDataHandle[IconManager.UpdateDrive(30654)] = 183;
            userDataHandle[IconManager.UpdateDrive(31527)] = 184;
            userDataHandle[IconManager.UpdateDrive(31472)] = 185;
            userDataHandle[IconManager.UpdateDrive(31485)] = 186;
            userDataHandle[IconManager.UpdateDrive(31508)] = 187;
            userDataHandle[IconManager.UpdateDrive(31540)] = 188;
            // As in every write, the value comes from position, not from the argument. For
            // example, 30880 gets 189 only because it is the 190th write.
            userDataHandle[IconManager.UpdateDrive(30880)] = 189;
            userDataHandle[IconManager.UpdateDrive(30750)] = 190;
            userDataHandle[IconManager.UpdateDrive(31640)] = 191;
            userDataHandle[IconManager.UpdateDrive(31585)] = 192;
            userDataHandle[IconManager.UpdateDrive(31598)] = 193;
            userDataHandle[IconManager.UpdateDrive(31664)] = 194;
            userDataHandle[IconManager.UpdateDrive(31621)] = 195;
            userDataHandle[IconManager.UpdateDrive(31653)] = 196;
            userDataHandle[IconManager.UpdateDrive(30697)] = 197;
            userDataHandle[IconManager.UpdateDrive(31677)] = 198;
            userDataHandle[IconManager.UpdateDrive(31749)] = 199;
            userDataHandle[IconManager.UpdateDrive(31694)] = 200;
            userDataHandle[IconManager.UpdateDrive(31707)] = 201;
            userDataHandle[IconManager.UpdateDrive(31730)] = 202;
            userDataHandle[IconManager.UpdateDrive(31817)] = 203;
            userDataHandle[IconManager.UpdateDrive(31762)] = 204;
            userDataHandle[IconManager.UpdateDrive(31775)] = 205;
            userDataHandle[IconManager.UpdateDrive(31798)] = 206;
            userDataHandle[IconManager.UpdateDrive(31050)] = 207;
            userDataHandle[IconManager.UpdateDrive(31830)] = 208;
            userDataHandle[IconManager.UpdateDrive(31898)] = 209;
            userDataHandle[IconManager.UpdateDrive(31843)] = 210;
            userDataHandle[IconManager.UpdateDrive(31856)] = 211;
            userDataHandle[IconManager.UpdateDrive(31911)] = 212;
            userDataHandle[IconManager.UpdateDrive(31879)] = 213;
            userDataHandle[IconManager.UpdateDrive(30912)] = 214;
            userDataHandle[IconManager.UpdateDrive(30732)] = 215;
            userDataHandle[IconManager.UpdateDrive(31992)] = 216;
            userDataHandle[IconManager.UpdateDrive(31937)] = 217;
            userDataHandle[IconManager.UpdateDrive(31950)] = 218;
            userDataHandle[IconManager.UpdateDrive(31973)] = 219;
            userDataHandle[IconManager.UpdateDrive(32005)] = 220;
            userDataHandle[IconManager.UpdateDrive(30957)] = 221;
            // The final write stores 222, so values span 0 to 222 inclusive over 223 writes.
            // Because of the repeated arguments traced above, Count can end up lower than 223, so
            // Count cannot stand in for the highest value plus one.
            userDataHandle[IconManager.UpdateDrive(32018)] = 222;
        }


        /// <summary>
        /// Builds sessionToken from the same argument list and values as InsertNode, but into a
        /// separate dictionary object, so later changes to one table leave the other untouched. An
        /// edit made to one list and not copied to the other leaves the two tables giving different
        /// indices for the same key.
        /// </summary>
        private static void ReduceResource()
        {
            // The field is replaced rather than cleared. Any reference to the previous
            // sessionToken dictionary held elsewhere keeps seeing the old entries after this call,
            // while new reads of the field see only the rebuilt table.
            sessionToken = new Dictionary<string, int>();
            // Same ordering rule as the first table: a key written once holds its zero-based
            // position. For example, the first write, with 29100, stores 0 and the seventh, with
            // 29190, stores 6.
            sessionToken[IconManager.UpdateDrive(29100)] = 0;
            sessionToken[IconManager.UpdateDrive(29111)] = 1;
            sessionToken[IconManager.UpdateDrive(29124)] = 2;
            sessionToken[IconManager.UpdateDrive(29141)] = 3;
            sessionToken[IconManager.UpdateDrive(29162)] = 4;
            sessionToken[IconManager.UpdateDrive(29175)] = 5;
            sessionToken[IconManager.UpdateDrive(29190)] = 6;
            sessionToken[IconManager.UpdateDrive(29991)] = 7;
            sessionToken[IconManager.UpdateDrive(29230)] = 8;
            sessionToken[IconManager.UpdateDrive(29249)] = 9;
            sessionToken[IconManager.UpdateDrive(29270)] = 10;
            sessionToken[IconManager.UpdateDrive(29287)] = 11;
            sessionToken[IconManager.UpdateDrive(29296)] = 12;
            sessionToken[IconManager.UpdateDrive(29307)] = 13;
            sessionToken[IconManager.UpdateDrive(29320)] = 14;
            sessionToken[IconManager.UpdateDrive(29333)] = 15;
            sessionToken[IconManager.UpdateDrive(29344)] = 16;
            sessionToken[IconManager.UpdateDrive(29353)] = 17;
            sessionToken[IconManager.UpdateDrive(29360)] = 18;
            sessionToken[IconManager.UpdateDrive(29367)] = 19;
            sessionToken[IconManager.UpdateDrive(29378)] = 20;
            sessionToken[IconManager.UpdateDrive(29387)] = 21;
            sessionToken[IconManager.UpdateDrive(29396)] = 22;
            sessionToken[IconManager.UpdateDrive(29403)] = 23;
            sessionToken[IconManager.UpdateDrive(29414)] = 24;
            sessionToken[IconManager.UpdateDrive(29425)] = 25;
            sessionToken[IconManager.UpdateDrive(29434)] = 26;
            sessionToken[IconManager.UpdateDrive(29445)] = 27;
            sessionToken[IconManager.UpdateDrive(29464)] = 28;
            sessionToken[IconManager.UpdateDrive(29473)] = 29;
            sessionToken[IconManager.UpdateDrive(29484)] = 30;
            sessionToken[IconManager.UpdateDrive(29499)] = 31;
            sessionToken[IconManager.UpdateDrive(29516)] = 32;
            // The step-by-3 run starts here and ends at value 59. Adding an entry inside it
            // renumbers every later value in this table only, so the change must be repeated in
            // InsertNode for the two tables to agree.
            sessionToken[IconManager.UpdateDrive(29521)] = 33;
            sessionToken[IconManager.UpdateDrive(29524)] = 34;
            sessionToken[IconManager.UpdateDrive(29527)] = 35;
            sessionToken[IconManager.UpdateDrive(29530)] = 36;
            sessionToken[IconManager.UpdateDrive(29533)] = 37;
            sessionToken[IconManager.UpdateDrive(29536)] = 38;
            sessionToken[IconManager.UpdateDrive(29539)] = 39;
            sessionToken[IconManager.UpdateDrive(29542)] = 40;
            sessionToken[IconManager.UpdateDrive(29545)] = 41;
            sessionToken[IconManager.UpdateDrive(29548)] = 42;
            sessionToken[IconManager.UpdateDrive(29551)] = 43;
            sessionToken[IconManager.UpdateDrive(29554)] = 44;
            sessionToken[IconManager.UpdateDrive(29557)] = 45;
            sessionToken[IconManager.UpdateDrive(29560)] = 46;
            sessionToken[IconManager.UpdateDrive(29563)] = 47;
            sessionToken[IconManager.UpdateDrive(29566)] = 48;
            sessionToken[IconManager.UpdateDrive(29569)] = 49;
            sessionToken[IconManager.UpdateDrive(29572)] = 50;
            sessionToken[IconManager.UpdateDrive(29575)] = 51;
            sessionToken[IconManager.UpdateDrive(29578)] = 52;
            sessionToken[IconManager.UpdateDrive(29581)] = 53;
            sessionToken[IconManager.UpdateDrive(29584)] = 54;
            sessionToken[IconManager.UpdateDrive(29587)] = 55;
            sessionToken[IconManager.UpdateDrive(29590)] = 56;
            sessionToken[IconManager.UpdateDrive(29593)] = 57;
            sessionToken[IconManager.UpdateDrive(29596)] = 58;
            sessionToken[IconManager.UpdateDrive(29599)] = 59;
            sessionToken[IconManager.UpdateDrive(29622)] = 60;
            sessionToken[IconManager.UpdateDrive(29641)] = 61;
            sessionToken[IconManager.UpdateDrive(29666)] = 62;
            sessionToken[IconManager.UpdateDrive(29689)] = 63;
            // As in the first table, 30413 sits out of sequence at value 64, and the same
            // overwrite rule applies if its key matches another.
            sessionToken[IconManager.UpdateDrive(30413)] = 64;
            sessionToken[IconManager.UpdateDrive(29729)] = 65;
            sessionToken[IconManager.UpdateDrive(29732)] = 66;
            sessionToken[IconManager.UpdateDrive(29735)] = 67;
            sessionToken[IconManager.UpdateDrive(29738)] = 68;
            sessionToken[IconManager.UpdateDrive(29741)] = 69;
            sessionToken[IconManager.UpdateDrive(29744)] = 70;
            sessionToken[IconManager.UpdateDrive(29747)] = 71;
            sessionToken[IconManager.UpdateDrive(29750)] = 72;
            sessionToken[IconManager.UpdateDrive(29753)] = 73;
            sessionToken[IconManager.UpdateDrive(29756)] = 74;
            sessionToken[IconManager.UpdateDrive(29759)] = 75;
            sessionToken[IconManager.UpdateDrive(29762)] = 76;
            sessionToken[IconManager.UpdateDrive(29765)] = 77;
            sessionToken[IconManager.UpdateDrive(29768)] = 78;
            sessionToken[IconManager.UpdateDrive(29771)] = 79;
            sessionToken[IconManager.UpdateDrive(29774)] = 80;
            sessionToken[IconManager.UpdateDrive(29777)] = 81;
            sessionToken[IconManager.UpdateDrive(29780)] = 82;
            sessionToken[IconManager.UpdateDrive(29783)] = 83;
            sessionToken[IconManager.UpdateDrive(29786)] = 84;
            sessionToken[IconManager.UpdateDrive(29789)] = 85;
            sessionToken[IconManager.UpdateDrive(29792)] = 86;
            sessionToken[IconManager.UpdateDrive(29795)] = 87;
            sessionToken[IconManager.UpdateDrive(29798)] = 88;
            sessionToken[IconManager.UpdateDrive(29801)] = 89;
            sessionToken[IconManager.UpdateDrive(29804)] = 90;
            sessionToken[IconManager.UpdateDrive(29807)] = 91;
            sessionToken[IconManager.UpdateDrive(29826)] = 92;
            sessionToken[IconManager.UpdateDrive(29833)] = 93;
            sessionToken[IconManager.UpdateDrive(29854)] = 94;
            // First of seven writes with 30225, at values 95, 97, 109, 111, 112, 117 and 125.
            // Under the equal-strings condition, the key in sessionToken also ends at 125.
            sessionToken[IconManager.UpdateDrive(30225)] = 95;
            sessionToken[IconManager.UpdateDrive(36199)] = 96;
            // Overwrites the 95 just stored for the same argument, so no new key is added and
            // Count stays where it was after the preceding write.
            sessionToken[IconManager.UpdateDrive(30225)] = 97;
            sessionToken[IconManager.UpdateDrive(30238)] = 98;
            sessionToken[IconManager.UpdateDrive(29946)] = 99;
            sessionToken[IconManager.UpdateDrive(30267)] = 100;
            sessionToken[IconManager.UpdateDrive(30348)] = 101;
            sessionToken[IconManager.UpdateDrive(30145)] = 102;
            sessionToken[IconManager.UpdateDrive(30158)] = 103;
            sessionToken[IconManager.UpdateDrive(30435)] = 104;
            sessionToken[IconManager.UpdateDrive(30365)] = 105;
            sessionToken[IconManager.UpdateDrive(31459)] = 106;
            sessionToken[IconManager.UpdateDrive(30066)] = 107;
            sessionToken[IconManager.UpdateDrive(30667)] = 108;
            sessionToken[IconManager.UpdateDrive(30225)] = 109;
            sessionToken[IconManager.UpdateDrive(31572)] = 110;
            sessionToken[IconManager.UpdateDrive(30225)] = 111;
            sessionToken[IconManager.UpdateDrive(30225)] = 112;
            sessionToken[IconManager.UpdateDrive(29710)] = 113;
            sessionToken[IconManager.UpdateDrive(29209)] = 114;
            sessionToken[IconManager.UpdateDrive(30014)] = 115;
            sessionToken[IconManager.UpdateDrive(30292)] = 116;
            sessionToken[IconManager.UpdateDrive(30225)] = 117;
            sessionToken[IconManager.UpdateDrive(30132)] = 118;
            sessionToken[IconManager.UpdateDrive(30600)] = 119;
            sessionToken[IconManager.UpdateDrive(30456)] = 120;
            sessionToken[IconManager.UpdateDrive(30820)] = 121;
            sessionToken[IconManager.UpdateDrive(31924)] = 122;
            sessionToken[IconManager.UpdateDrive(30093)] = 123;
            sessionToken[IconManager.UpdateDrive(30745)] = 124;
            // Last write with 30225 in this table. Any earlier value for that key is gone once
            // this runs.
            sessionToken[IconManager.UpdateDrive(30225)] = 125;
            sessionToken[IconManager.UpdateDrive(32037)] = 126;
            sessionToken[IconManager.UpdateDrive(31553)] = 127;
            sessionToken[IconManager.UpdateDrive(29875)] = 128;
            sessionToken[IconManager.UpdateDrive(29896)] = 129;
            sessionToken[IconManager.UpdateDrive(29905)] = 130;
            sessionToken[IconManager.UpdateDrive(29974)] = 131;
            sessionToken[IconManager.UpdateDrive(29939)] = 132;
            sessionToken[IconManager.UpdateDrive(30925)] = 133;
            sessionToken[IconManager.UpdateDrive(29959)] = 134;
            sessionToken[IconManager.UpdateDrive(30510)] = 135;
            sessionToken[IconManager.UpdateDrive(31101)] = 136;
            sessionToken[IconManager.UpdateDrive(30618)] = 137;
            sessionToken[IconManager.UpdateDrive(30039)] = 138;
            sessionToken[IconManager.UpdateDrive(30794)] = 139;
            // The repeat of 29307 replaces the 13 written near the top, under the same condition,
            // so a lookup of that key in sessionToken returns 140.
            sessionToken[IconManager.UpdateDrive(29307)] = 140;
            sessionToken[IconManager.UpdateDrive(31018)] = 141;
            sessionToken[IconManager.UpdateDrive(30467)] = 142;
            sessionToken[IconManager.UpdateDrive(30944)] = 143;
            sessionToken[IconManager.UpdateDrive(30861)] = 144;
            sessionToken[IconManager.UpdateDrive(30995)] = 145;
            sessionToken[IconManager.UpdateDrive(31074)] = 146;
            sessionToken[IconManager.UpdateDrive(30424)] = 147;
            sessionToken[IconManager.UpdateDrive(30815)] = 148;
            sessionToken[IconManager.UpdateDrive(30206)] = 149;
            sessionToken[IconManager.UpdateDrive(30177)] = 150;
            sessionToken[IconManager.UpdateDrive(30536)] = 151;
            sessionToken[IconManager.UpdateDrive(30771)] = 152;
            sessionToken[IconManager.UpdateDrive(30672)] = 153;
            sessionToken[IconManager.UpdateDrive(30319)] = 154;
            sessionToken[IconManager.UpdateDrive(30891)] = 155;
            sessionToken[IconManager.UpdateDrive(30846)] = 156;
            sessionToken[IconManager.UpdateDrive(30968)] = 157;
            sessionToken[IconManager.UpdateDrive(30388)] = 158;
            sessionToken[IconManager.UpdateDrive(31175)] = 159;
            sessionToken[IconManager.UpdateDrive(31120)] = 160;
            sessionToken[IconManager.UpdateDrive(31133)] = 161;
            sessionToken[IconManager.UpdateDrive(31199)] = 162;
            sessionToken[IconManager.UpdateDrive(31156)] = 163;
            sessionToken[IconManager.UpdateDrive(31188)] = 164;
            sessionToken[IconManager.UpdateDrive(30613)] = 165;
            sessionToken[IconManager.UpdateDrive(31212)] = 166;
            sessionToken[IconManager.UpdateDrive(31284)] = 167;
            sessionToken[IconManager.UpdateDrive(31229)] = 168;
            sessionToken[IconManager.UpdateDrive(31242)] = 169;
            sessionToken[IconManager.UpdateDrive(31265)] = 170;
            sessionToken[IconManager.UpdateDrive(31352)] = 171;
            sessionToken[IconManager.UpdateDrive(31297)] = 172;
            sessionToken[IconManager.UpdateDrive(31310)] = 173;
            sessionToken[IconManager.UpdateDrive(31333)] = 174;
            // Position alone fixes the value here as well. For example, 30839 yields 175 because
            // it is the 176th write, even though larger arguments appear well before it.
            sessionToken[IconManager.UpdateDrive(30839)] = 175;
            sessionToken[IconManager.UpdateDrive(31365)] = 176;
            sessionToken[IconManager.UpdateDrive(31433)] = 177;
            sessionToken[IconManager.UpdateDrive(31378)] = 178;
            sessionToken[IconManager.UpdateDrive(31391)] = 179;
            sessionToken[IconManager.UpdateDrive(31446)] = 180;
            sessionToken[IconManager.UpdateDrive(31414)] = 181;
            sessionToken[IconManager.UpdateDrive(31057)] = 182;
            sessionToken[IconManager.UpdateDrive(30654)] = 183;
            sessionToken[IconManager.UpdateDrive(31527)] = 184;
            sessionToken[IconManager.UpdateDrive(31472)] = 185;
            sessionToken[IconManager.UpdateDrive(31485)] = 186;
            sessionToken[IconManager.UpdateDrive(31508)] = 187;
            sessionToken[IconManager.UpdateDrive(31540)] = 188;
            sessionToken[IconManager.UpdateDrive(30880)] = 189;
            sessionToken[IconManager.UpdateDrive(30750)] = 190;
            sessionToken[IconManager.UpdateDrive(31640)] = 191;
            sessionToken[IconManager.UpdateDrive(31585)] = 192;
            sessionToken[IconManager.UpdateDrive(31598)] = 193;
            sessionToken[IconManager.UpdateDrive(31664)] = 194;
            sessionToken[IconManager.UpdateDrive(31621)] = 195;
            sessionToken[IconManager.UpdateDrive(31653)] = 196;
            sessionToken[IconManager.UpdateDrive(30697)] = 197;
            sessionToken[IconManager.UpdateDrive(31677)] = 198;
            sessionToken[IconManager.UpdateDrive(31749)] = 199;
            sessionToken[IconManager.UpdateDrive(31694)] = 200;
            sessionToken[IconManager.UpdateDrive(31707)] = 201;
            sessionToken[IconManager.UpdateDrive(31730)] = 202;
            sessionToken[IconManager.UpdateDrive(31817)] = 203;
            sessionToken[IconManager.UpdateDrive(31762)] = 204;
            sessionToken[IconManager.UpdateDrive(31775)] = 205;
            sessionToken[IconManager.UpdateDrive(31798)] = 206;
            // 31050 maps to 207 here, while 31057 appeared earlier at 182. Arguments that are
            // close together do not get neighbouring values.
            sessionToken[IconManager.UpdateDrive(31050)] = 207;
            sessionToken[IconManager.UpdateDrive(31830)] = 208;
            sessionToken[IconManager.UpdateDrive(31898)] = 209;
            sessionToken[IconManager.UpdateDrive(31843)] = 210;
            sessionToken[IconManager.UpdateDrive(31856)] = 211;
            sessionToken[IconManager.UpdateDrive(31911)] = 212;
            sessionToken[IconManager.UpdateDrive(31879)] = 213;
            sessionToken[IconManager.UpdateDrive(30912)] = 214;
            sessionToken[IconManager.UpdateDrive(30732)] = 215;
            sessionToken[IconManager.UpdateDrive(31992)] = 216;
            sessionToken[IconManager.UpdateDrive(31937)] = 217;
            sessionToken[IconManager.UpdateDrive(31950)] = 218;
            sessionToken[IconManager.UpdateDrive(31973)] = 219;
            sessionToken[IconManager.UpdateDrive(32005)] = 220;
            sessionToken[IconManager.UpdateDrive(30957)] = 221;
            // The last write stores 222, matching the first table's final entry. Both tables
            // therefore cover the same value range, and Count can again be below 223 when repeated
            // keys collapse.
            sessionToken[IconManager.UpdateDrive(32018)] = 222;
        }

    }
}
