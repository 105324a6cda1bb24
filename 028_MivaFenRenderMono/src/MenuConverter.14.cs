/*
 * Fills the static map lockInstance with string keys, each returned by StreamSet.ExitXmlFile for
 * an integer argument, and pairs them with the values 0 through 222 in source order. A new
 * Dictionary<string, int> replaces whatever lockInstance held before, so every call rebuilds the
 * whole table rather than merging into an older one. Entries are written through the indexer, not
 * Add, so a key that comes back a second time keeps the value of its last write instead of
 * throwing. The argument 30225 is passed seven times and 29307 twice, so if equal arguments give
 * equal strings, the finished map holds at most 216 keys.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class MenuConverter : DiskStack
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of lockInstance.
        /// Each call allocates a new map and makes 223 ExitXmlFile calls again. The field is
        /// assigned before any entry is added, so code that reads lockInstance while this method is
        /// still running can see an empty or partly filled map. Reads that need the full table must
        /// come after this method returns.
        /// </summary>
        private static void CloseAssembly()
        {
                    // Built with the default string comparer, so lookups match keys by exact,
                    // case-sensitive content. A caller must pass a string equal in every character
                    // to the one ExitXmlFile produced. Replacing the reference drops the previous
                    // map from this field, but any code still holding the old object keeps its old
                    // entries.
                    MenuConverter.lockInstance = new Dictionary<string, int>();
                    // The string for 29100 maps to 0. Values rise by one per statement, so each
                    // value is its statement's position counting from zero. Inserting or removing
                    // a statement in the middle shifts every later value by one. If ExitXmlFile
                    // returned null, the indexer would throw ArgumentNullException, and the map
                    // would be left with only the entries written so far.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29100)] = 0;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29111)] = 1;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29124)] = 2;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29141)] = 3;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29162)] = 4;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29175)] = 5;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29190)] = 6;
                    // 29991 breaks the rising run of the arguments around it, yet the value is
                    // still 7. Values follow statement order, not argument size.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29991)] = 7;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29230)] = 8;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29249)] = 9;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29270)] = 10;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29287)] = 11;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29296)] = 12;
                    // The argument 29307 is passed again further down with value 140. If both
                    // calls give equal strings, that later write replaces this 13, and no key in
                    // the finished map carries 13.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29307)] = 13;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29320)] = 14;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29333)] = 15;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29344)] = 16;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29353)] = 17;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29360)] = 18;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29367)] = 19;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29378)] = 20;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29387)] = 21;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29396)] = 22;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29403)] = 23;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29414)] = 24;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29425)] = 25;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29434)] = 26;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29445)] = 27;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29464)] = 28;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29473)] = 29;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29484)] = 30;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29499)] = 31;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29516)] = 32;
                    // From 29521 up to 29599, the arguments rise in steps of three while the
                    // values rise by one. So 33 pairs with 29521, and 29599 gets 33 + (29599 -
                    // 29521) / 3 = 33 + 26 = 59, which matches its entry below.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29521)] = 33;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29524)] = 34;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29527)] = 35;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29530)] = 36;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29533)] = 37;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29536)] = 38;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29539)] = 39;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29542)] = 40;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29545)] = 41;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29548)] = 42;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29551)] = 43;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29554)] = 44;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29557)] = 45;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29560)] = 46;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29563)] = 47;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29566)] = 48;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29569)] = 49;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29572)] = 50;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29575)] = 51;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29578)] = 52;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29581)] = 53;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29584)] = 54;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29587)] = 55;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29590)] = 56;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29593)] = 57;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29596)] = 58;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29599)] = 59;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29622)] = 60;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29641)] = 61;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29666)] = 62;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29689)] = 63;
                    // Like 29991 earlier, 30413 sits outside the rising run of its neighbours.
                    // Value 64 is again set by position alone.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30413)] = 64;
                    // A second run of steps of three starts here at 65 and ends at 29807 with 91:
                    // 65 + (29807 - 29729) / 3 = 65 + 26 = 91. Keeping the order matters more than
                    // the arguments, because each value comes from position.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29729)] = 65;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29732)] = 66;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29735)] = 67;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29738)] = 68;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29741)] = 69;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29744)] = 70;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29747)] = 71;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29750)] = 72;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29753)] = 73;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29756)] = 74;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29759)] = 75;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29762)] = 76;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29765)] = 77;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29768)] = 78;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29771)] = 79;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29774)] = 80;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29777)] = 81;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29780)] = 82;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29783)] = 83;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29786)] = 84;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29789)] = 85;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29792)] = 86;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29795)] = 87;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29798)] = 88;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29801)] = 89;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29804)] = 90;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29807)] = 91;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29826)] = 92;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29833)] = 93;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29854)] = 94;
                    // This is the first of seven writes with argument 30225, for the values 95,
                    // 97, 109, 111, 112, 117 and 125. Each indexer write overwrites the one before
                    // it. If the strings are equal, the key ends with 125, and 95, 97, 109, 111,
                    // 112 and 117 cannot be reached through it.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 95;
                    // 36199 is the largest argument in the table. Like every other argument, it
                    // matters to the map only through the string ExitXmlFile returns for it.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(36199)] = 96;
                    // Repeats 30225 from two statements back. An equal key here has 95 replaced by
                    // 97, and the count of distinct keys does not grow.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 97;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30238)] = 98;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29946)] = 99;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30267)] = 100;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30348)] = 101;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30145)] = 102;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30158)] = 103;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30435)] = 104;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30365)] = 105;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31459)] = 106;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30066)] = 107;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30667)] = 108;
                    // Another write with 30225; an equal key moves from 97 to 109, so the earlier
                    // value is lost again.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 109;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31572)] = 110;
                    // This and the next statement both write with 30225, so an equal key passes
                    // through 111 and ends this pair holding 112.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 111;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 112;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29710)] = 113;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29209)] = 114;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30014)] = 115;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30292)] = 116;
                    // Another write with 30225; an equal key now holds 117 until the last repeat
                    // further down.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 117;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30132)] = 118;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30600)] = 119;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30456)] = 120;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30820)] = 121;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31924)] = 122;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30093)] = 123;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30745)] = 124;
                    // The last write with 30225. An equal key finishes with 125, whatever the
                    // earlier writes set, because no later statement uses this argument.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30225)] = 125;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(32037)] = 126;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31553)] = 127;
                    // From about here on, the arguments follow no rising order. The only way to
                    // find the value for a given argument is its position in this list.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29875)] = 128;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29896)] = 129;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29905)] = 130;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29974)] = 131;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29939)] = 132;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30925)] = 133;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29959)] = 134;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30510)] = 135;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31101)] = 136;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30618)] = 137;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30039)] = 138;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30794)] = 139;
                    // Repeats 29307 from the entry for 13. An equal key now holds 140, and the
                    // number of distinct keys drops by one more.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(29307)] = 140;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31018)] = 141;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30467)] = 142;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30944)] = 143;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30861)] = 144;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30995)] = 145;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31074)] = 146;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30424)] = 147;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30815)] = 148;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30206)] = 149;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30177)] = 150;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30536)] = 151;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30771)] = 152;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30672)] = 153;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30319)] = 154;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30891)] = 155;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30846)] = 156;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30968)] = 157;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30388)] = 158;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31175)] = 159;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31120)] = 160;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31133)] = 161;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31199)] = 162;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31156)] = 163;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31188)] = 164;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30613)] = 165;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31212)] = 166;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31284)] = 167;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31229)] = 168;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31242)] = 169;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31265)] = 170;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31352)] = 171;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31297)] = 172;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31310)] = 173;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31333)] = 174;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30839)] = 175;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31365)] = 176;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31433)] = 177;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31378)] = 178;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31391)] = 179;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31446)] = 180;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31414)] = 181;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31057)] = 182;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30654)] = 183;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31527)] = 184;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31472)] = 185;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31485)] = 186;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31508)] = 187;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31540)] = 188;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30880)] = 189;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30750)] = 190;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31640)] = 191;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31585)] = 192;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31598)] = 193;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31664)] = 194;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31621)] = 195;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31653)] = 196;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30697)] = 197;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31677)] = 198;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31749)] = 199;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31694)] = 200;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31707)] = 201;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31730)] = 202;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31817)] = 203;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31762)] = 204;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31775)] = 205;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31798)] = 206;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31050)] = 207;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31830)] = 208;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31898)] = 209;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31843)] = 210;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31856)] = 211;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31911)] = 212;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31879)] = 213;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30912)] = 214;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30732)] = 215;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31992)] = 216;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31937)] = 217;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31950)] = 218;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(31973)] = 219;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(32005)] = 220;
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(30957)] = 221;
                    // The last entry, 222, makes 223 writes in all. Seven of them repeat an
                    // earlier argument, which leaves at most 216 keys if equal arguments give
                    // equal strings. A string not written here has no entry: the indexer throws
                    // KeyNotFoundException for it, and TryGetValue returns false.
                    MenuConverter.lockInstance[StreamSet.ExitXmlFile(32018)] = 222;
        }
    }
}
