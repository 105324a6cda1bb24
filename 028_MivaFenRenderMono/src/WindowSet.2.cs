/*
 * Builds a static lookup from strings to small integer codes, and gives each new instance two
 * fixed starting values. The constructor only assigns two fields. LoadFile replaces
 * syncObjectInitialized with a fresh Dictionary and makes 223 assignments to it. Each key is the
 * string AssistantSet.EditComponent returns for a numeric argument, and the values run from 0 to
 * 222 in line order. The field is static, so every caller reads the same table, but anything that
 * took a reference before a later LoadFile call keeps the old table. Where a key repeats, the
 * later line wins, so line order decides which code a repeated key ends up with.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class WindowSet : MethodLoader
    {
        /// <summary>
        /// Sets fixed starting values on each new instance. It never calls LoadFile, so creating a
        /// WindowSet neither builds nor refreshes the static table, and code that needs
        /// syncObjectInitialized cannot rely on a constructor call to fill it.
        /// </summary>
        internal WindowSet()
        {
            // The implicit parameterless MethodLoader constructor runs before this body. This
            // assignment therefore comes last and replaces any value that constructor or a field
            // initializer gave userDataInitialized.
            userDataInitialized = 2048;
            // ToggleClient is set the same way, after the base constructor. Neither assignment
            // reads the other field, so swapping these two lines changes nothing.
            ToggleClient = 256;
        }

        /// <summary>
        /// Rebuilds the string-to-code table from nothing, calling AssistantSet.EditComponent once
        /// per line. It is static and touches no instance fields, so it can run before any
        /// WindowSet exists. Calling it again repeats every EditComponent call and builds a new
        /// dictionary rather than adding to the old one.
        /// </summary>
        private static void LoadFile()
        {
            // Uses the default string comparer, so lookups are ordinal and case-sensitive.
            // Assigning a new dictionary instead of clearing the old one means a reference held
            // from an earlier call still sees the old entries.
            syncObjectInitialized = new Dictionary<string, int>();
            // Entries go in through the indexer, not Add, so a key already present is overwritten
            // instead of raising an exception. A null key from EditComponent would still throw
            // ArgumentNullException. Because the field was already replaced on the previous line,
            // that would leave syncObjectInitialized holding a partly filled table.
            syncObjectInitialized[AssistantSet.EditComponent(29100)] = 0;
            syncObjectInitialized[AssistantSet.EditComponent(29111)] = 1;
            syncObjectInitialized[AssistantSet.EditComponent(29124)] = 2;
            syncObjectInitialized[AssistantSet.EditComponent(29141)] = 3;
            syncObjectInitialized[AssistantSet.EditComponent(29162)] = 4;
            syncObjectInitialized[AssistantSet.EditComponent(29175)] = 5;
            syncObjectInitialized[AssistantSet.EditComponent(29190)] = 6;
            // Keys depend only on the string EditComponent returns, not on how large the argument
            // is. Arguments therefore need not rise with the values: 29991 sits between 29190 and
            // 29230 yet maps to 7.
            syncObjectInitialized[AssistantSet.EditComponent(29991)] = 7;
            syncObjectInitialized[AssistantSet.EditComponent(29230)] = 8;
            syncObjectInitialized[AssistantSet.EditComponent(29249)] = 9;
            syncObjectInitialized[AssistantSet.EditComponent(29270)] = 10;
            syncObjectInitialized[AssistantSet.EditComponent(29287)] = 11;
            syncObjectInitialized[AssistantSet.EditComponent(29296)] = 12;
            // The argument 29307 is passed again further down, for value 140. If EditComponent
            // returns the same string both times, that later line overwrites this entry, and 13 no
            // longer appears among the table's values.
            syncObjectInitialized[AssistantSet.EditComponent(29307)] = 13;
            syncObjectInitialized[AssistantSet.EditComponent(29320)] = 14;
            syncObjectInitialized[AssistantSet.EditComponent(29333)] = 15;
            syncObjectInitialized[AssistantSet.EditComponent(29344)] = 16;
            syncObjectInitialized[AssistantSet.EditComponent(29353)] = 17;
            syncObjectInitialized[AssistantSet.EditComponent(29360)] = 18;
            syncObjectInitialized[AssistantSet.EditComponent(29367)] = 19;
            syncObjectInitialized[AssistantSet.EditComponent(29378)] = 20;
            syncObjectInitialized[AssistantSet.EditComponent(29387)] = 21;
            syncObjectInitialized[AssistantSet.EditComponent(29396)] = 22;
            syncObjectInitialized[AssistantSet.EditComponent(29403)] = 23;
            syncObjectInitialized[AssistantSet.EditComponent(29414)] = 24;
            syncObjectInitialized[AssistantSet.EditComponent(29425)] = 25;
            syncObjectInitialized[AssistantSet.EditComponent(29434)] = 26;
            syncObjectInitialized[AssistantSet.EditComponent(29445)] = 27;
            syncObjectInitialized[AssistantSet.EditComponent(29464)] = 28;
            syncObjectInitialized[AssistantSet.EditComponent(29473)] = 29;
            syncObjectInitialized[AssistantSet.EditComponent(29484)] = 30;
            syncObjectInitialized[AssistantSet.EditComponent(29499)] = 31;
            syncObjectInitialized[AssistantSet.EditComponent(29516)] = 32;
            // From this line to value 59 the arguments rise by 3 while the values rise by 1.
            // Nothing in the method depends on that spacing, only on which strings come back.
            syncObjectInitialized[AssistantSet.EditComponent(29521)] = 33;
            syncObjectInitialized[AssistantSet.EditComponent(29524)] = 34;
            syncObjectInitialized[AssistantSet.EditComponent(29527)] = 35;
            syncObjectInitialized[AssistantSet.EditComponent(29530)] = 36;
            syncObjectInitialized[AssistantSet.EditComponent(29533)] = 37;
            syncObjectInitialized[AssistantSet.EditComponent(29536)] = 38;
            syncObjectInitialized[AssistantSet.EditComponent(29539)] = 39;
            syncObjectInitialized[AssistantSet.EditComponent(29542)] = 40;
            syncObjectInitialized[AssistantSet.EditComponent(29545)] = 41;
            syncObjectInitialized[AssistantSet.EditComponent(29548)] = 42;
            syncObjectInitialized[AssistantSet.EditComponent(29551)] = 43;
            syncObjectInitialized[AssistantSet.EditComponent(29554)] = 44;
            syncObjectInitialized[AssistantSet.EditComponent(29557)] = 45;
            syncObjectInitialized[AssistantSet.EditComponent(29560)] = 46;
            syncObjectInitialized[AssistantSet.EditComponent(29563)] = 47;
            syncObjectInitialized[AssistantSet.EditComponent(29566)] = 48;
            syncObjectInitialized[AssistantSet.EditComponent(29569)] = 49;
            syncObjectInitialized[AssistantSet.EditComponent(29572)] = 50;
            syncObjectInitialized[AssistantSet.EditComponent(29575)] = 51;
            syncObjectInitialized[AssistantSet.EditComponent(29578)] = 52;
            syncObjectInitialized[AssistantSet.EditComponent(29581)] = 53;
            syncObjectInitialized[AssistantSet.EditComponent(29584)] = 54;
            syncObjectInitialized[AssistantSet.EditComponent(29587)] = 55;
            syncObjectInitialized[AssistantSet.EditComponent(29590)] = 56;
            syncObjectInitialized[AssistantSet.EditComponent(29593)] = 57;
            syncObjectInitialized[AssistantSet.EditComponent(29596)] = 58;
            syncObjectInitialized[AssistantSet.EditComponent(29599)] = 59;
            syncObjectInitialized[AssistantSet.EditComponent(29622)] = 60;
            syncObjectInitialized[AssistantSet.EditComponent(29641)] = 61;
            syncObjectInitialized[AssistantSet.EditComponent(29666)] = 62;
            syncObjectInitialized[AssistantSet.EditComponent(29689)] = 63;
            syncObjectInitialized[AssistantSet.EditComponent(30413)] = 64;
            syncObjectInitialized[AssistantSet.EditComponent(29729)] = 65;
            syncObjectInitialized[AssistantSet.EditComponent(29732)] = 66;
            syncObjectInitialized[AssistantSet.EditComponent(29735)] = 67;
            syncObjectInitialized[AssistantSet.EditComponent(29738)] = 68;
            syncObjectInitialized[AssistantSet.EditComponent(29741)] = 69;
            syncObjectInitialized[AssistantSet.EditComponent(29744)] = 70;
            syncObjectInitialized[AssistantSet.EditComponent(29747)] = 71;
            syncObjectInitialized[AssistantSet.EditComponent(29750)] = 72;
            syncObjectInitialized[AssistantSet.EditComponent(29753)] = 73;
            syncObjectInitialized[AssistantSet.EditComponent(29756)] = 74;
            syncObjectInitialized[AssistantSet.EditComponent(29759)] = 75;
            syncObjectInitialized[AssistantSet.EditComponent(29762)] = 76;
            syncObjectInitialized[AssistantSet.EditComponent(29765)] = 77;
            syncObjectInitialized[AssistantSet.EditComponent(29768)] = 78;
            syncObjectInitialized[AssistantSet.EditComponent(29771)] = 79;
            syncObjectInitialized[AssistantSet.EditComponent(29774)] = 80;
            syncObjectInitialized[AssistantSet.EditComponent(29777)] = 81;
            syncObjectInitialized[AssistantSet.EditComponent(29780)] = 82;
            syncObjectInitialized[AssistantSet.EditComponent(29783)] = 83;
            syncObjectInitialized[AssistantSet.EditComponent(29786)] = 84;
            syncObjectInitialized[AssistantSet.EditComponent(29789)] = 85;
            syncObjectInitialized[AssistantSet.EditComponent(29792)] = 86;
            syncObjectInitialized[AssistantSet.EditComponent(29795)] = 87;
            syncObjectInitialized[AssistantSet.EditComponent(29798)] = 88;
            syncObjectInitialized[AssistantSet.EditComponent(29801)] = 89;
            syncObjectInitialized[AssistantSet.EditComponent(29804)] = 90;
            syncObjectInitialized[AssistantSet.EditComponent(29807)] = 91;
            syncObjectInitialized[AssistantSet.EditComponent(29826)] = 92;
            syncObjectInitialized[AssistantSet.EditComponent(29833)] = 93;
            syncObjectInitialized[AssistantSet.EditComponent(29854)] = 94;
            // 30225 is passed here and again for values 97, 109, 111, 112, 117 and 125. If
            // EditComponent gives the same string each time, all seven lines write one key, each
            // replacing the last. Traced through: 95 becomes 97, then 109, 111, 112, 117 and
            // finally 125.
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 95;
            // Between two uses of 30225 this line writes 96 under its own key, so that key does
            // not take part in the overwriting chain around it.
            syncObjectInitialized[AssistantSet.EditComponent(36199)] = 96;
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 97;
            syncObjectInitialized[AssistantSet.EditComponent(30238)] = 98;
            syncObjectInitialized[AssistantSet.EditComponent(29946)] = 99;
            syncObjectInitialized[AssistantSet.EditComponent(30267)] = 100;
            syncObjectInitialized[AssistantSet.EditComponent(30348)] = 101;
            syncObjectInitialized[AssistantSet.EditComponent(30145)] = 102;
            syncObjectInitialized[AssistantSet.EditComponent(30158)] = 103;
            syncObjectInitialized[AssistantSet.EditComponent(30435)] = 104;
            syncObjectInitialized[AssistantSet.EditComponent(30365)] = 105;
            syncObjectInitialized[AssistantSet.EditComponent(31459)] = 106;
            syncObjectInitialized[AssistantSet.EditComponent(30066)] = 107;
            syncObjectInitialized[AssistantSet.EditComponent(30667)] = 108;
            // Third write for the 30225 argument. With a repeatable result the key now holds 109,
            // and 111 replaces it two lines below.
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 109;
            syncObjectInitialized[AssistantSet.EditComponent(31572)] = 110;
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 111;
            // Two adjacent writes with the same argument. With a repeatable key the first of them,
            // value 111, lasts only until this line sets 112.
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 112;
            syncObjectInitialized[AssistantSet.EditComponent(29710)] = 113;
            syncObjectInitialized[AssistantSet.EditComponent(29209)] = 114;
            syncObjectInitialized[AssistantSet.EditComponent(30014)] = 115;
            syncObjectInitialized[AssistantSet.EditComponent(30292)] = 116;
            // Sixth use of 30225. If the key repeats, it holds 117 here until the write for 125
            // below.
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 117;
            syncObjectInitialized[AssistantSet.EditComponent(30132)] = 118;
            syncObjectInitialized[AssistantSet.EditComponent(30600)] = 119;
            syncObjectInitialized[AssistantSet.EditComponent(30456)] = 120;
            syncObjectInitialized[AssistantSet.EditComponent(30820)] = 121;
            syncObjectInitialized[AssistantSet.EditComponent(31924)] = 122;
            syncObjectInitialized[AssistantSet.EditComponent(30093)] = 123;
            syncObjectInitialized[AssistantSet.EditComponent(30745)] = 124;
            // Last use of 30225. From here that key keeps 125 until LoadFile runs again and
            // replays every overwrite in the same order.
            syncObjectInitialized[AssistantSet.EditComponent(30225)] = 125;
            syncObjectInitialized[AssistantSet.EditComponent(32037)] = 126;
            syncObjectInitialized[AssistantSet.EditComponent(31553)] = 127;
            syncObjectInitialized[AssistantSet.EditComponent(29875)] = 128;
            syncObjectInitialized[AssistantSet.EditComponent(29896)] = 129;
            syncObjectInitialized[AssistantSet.EditComponent(29905)] = 130;
            syncObjectInitialized[AssistantSet.EditComponent(29974)] = 131;
            syncObjectInitialized[AssistantSet.EditComponent(29939)] = 132;
            syncObjectInitialized[AssistantSet.EditComponent(30925)] = 133;
            syncObjectInitialized[AssistantSet.EditComponent(29959)] = 134;
            syncObjectInitialized[AssistantSet.EditComponent(30510)] = 135;
            syncObjectInitialized[AssistantSet.EditComponent(31101)] = 136;
            syncObjectInitialized[AssistantSet.EditComponent(30618)] = 137;
            syncObjectInitialized[AssistantSet.EditComponent(30039)] = 138;
            syncObjectInitialized[AssistantSet.EditComponent(30794)] = 139;
            // Second use of 29307. As the later write it fixes that key's final value at 140,
            // which is why moving this line above the earlier one would change the result.
            syncObjectInitialized[AssistantSet.EditComponent(29307)] = 140;
            syncObjectInitialized[AssistantSet.EditComponent(31018)] = 141;
            syncObjectInitialized[AssistantSet.EditComponent(30467)] = 142;
            syncObjectInitialized[AssistantSet.EditComponent(30944)] = 143;
            syncObjectInitialized[AssistantSet.EditComponent(30861)] = 144;
            syncObjectInitialized[AssistantSet.EditComponent(30995)] = 145;
            syncObjectInitialized[AssistantSet.EditComponent(31074)] = 146;
            syncObjectInitialized[AssistantSet.EditComponent(30424)] = 147;
            syncObjectInitialized[AssistantSet.EditComponent(30815)] = 148;
            syncObjectInitialized[AssistantSet.EditComponent(30206)] = 149;
            syncObjectInitialized[AssistantSet.EditComponent(30177)] = 150;
            syncObjectInitialized[AssistantSet.EditComponent(30536)] = 151;
            syncObjectInitialized[AssistantSet.EditComponent(30771)] = 152;
            syncObjectInitialized[AssistantSet.EditComponent(30672)] = 153;
            syncObjectInitialized[AssistantSet.EditComponent(30319)] = 154;
            syncObjectInitialized[AssistantSet.EditComponent(30891)] = 155;
            syncObjectInitialized[AssistantSet.EditComponent(30846)] = 156;
            syncObjectInitialized[AssistantSet.EditComponent(30968)] = 157;
            syncObjectInitialized[AssistantSet.EditComponent(30388)] = 158;
            syncObjectInitialized[AssistantSet.EditComponent(31175)] = 159;
            syncObjectInitialized[AssistantSet.EditComponent(31120)] = 160;
            // Values still rise by exactly one per line. Inserting an entry mid-list without
            // renumbering the lines after it would create a second key with the same value, since
            // nothing here checks for that.
            syncObjectInitialized[AssistantSet.EditComponent(31133)] = 161;
            syncObjectInitialized[AssistantSet.EditComponent(31199)] = 162;
            syncObjectInitialized[AssistantSet.EditComponent(31156)] = 163;
            syncObjectInitialized[AssistantSet.EditComponent(31188)] = 164;
            syncObjectInitialized[AssistantSet.EditComponent(30613)] = 165;
            syncObjectInitialized[AssistantSet.EditComponent(31212)] = 166;
            syncObjectInitialized[AssistantSet.EditComponent(31284)] = 167;
            syncObjectInitialized[AssistantSet.EditComponent(31229)] = 168;
            syncObjectInitialized[AssistantSet.EditComponent(31242)] = 169;
            syncObjectInitialized[AssistantSet.EditComponent(31265)] = 170;
            syncObjectInitialized[AssistantSet.EditComponent(31352)] = 171;
            syncObjectInitialized[AssistantSet.EditComponent(31297)] = 172;
            syncObjectInitialized[AssistantSet.EditComponent(31310)] = 173;
            syncObjectInitialized[AssistantSet.EditComponent(31333)] = 174;
            syncObjectInitialized[AssistantSet.EditComponent(30839)] = 175;
            syncObjectInitialized[AssistantSet.EditComponent(31365)] = 176;
            syncObjectInitialized[AssistantSet.EditComponent(31433)] = 177;
            syncObjectInitialized[AssistantSet.EditComponent(31378)] = 178;
            syncObjectInitialized[AssistantSet.EditComponent(31391)] = 179;
            syncObjectInitialized[AssistantSet.EditComponent(31446)] = 180;
            syncObjectInitialized[AssistantSet.EditComponent(31414)] = 181;
            syncObjectInitialized[AssistantSet.EditComponent(31057)] = 182;
            syncObjectInitialized[AssistantSet.EditComponent(30654)] = 183;
            syncObjectInitialized[AssistantSet.EditComponent(31527)] = 184;
            syncObjectInitialized[AssistantSet.EditComponent(31472)] = 185;
            syncObjectInitialized[AssistantSet.EditComponent(31485)] = 186;
            syncObjectInitialized[AssistantSet.EditComponent(31508)] = 187;
            syncObjectInitialized[AssistantSet.EditComponent(31540)] = 188;
            syncObjectInitialized[AssistantSet.EditComponent(30880)] = 189;
            // Keys and values are independent. 31050 maps to 207 even though nearby arguments are
            // above 31700, and only the returned string decides whether this line adds a key or
            // replaces one.
            syncObjectInitialized[AssistantSet.EditComponent(30750)] = 190;
            syncObjectInitialized[AssistantSet.EditComponent(31640)] = 191;
            syncObjectInitialized[AssistantSet.EditComponent(31585)] = 192;
            syncObjectInitialized[AssistantSet.EditComponent(31598)] = 193;
            syncObjectInitialized[AssistantSet.EditComponent(31664)] = 194;
            syncObjectInitialized[AssistantSet.EditComponent(31621)] = 195;
            syncObjectInitialized[AssistantSet.EditComponent(31653)] = 196;
            syncObjectInitialized[AssistantSet.EditComponent(30697)] = 197;
            syncObjectInitialized[AssistantSet.EditComponent(31677)] = 198;
            syncObjectInitialized[AssistantSet.EditComponent(31749)] = 199;
            syncObjectInitialized[AssistantSet.EditComponent(31694)] = 200;
            syncObjectInitialized[AssistantSet.EditComponent(31707)] = 201;
            syncObjectInitialized[AssistantSet.EditComponent(31730)] = 202;
            syncObjectInitialized[AssistantSet.EditComponent(31817)] = 203;
            syncObjectInitialized[AssistantSet.EditComponent(31762)] = 204;
            syncObjectInitialized[AssistantSet.EditComponent(31775)] = 205;
            syncObjectInitialized[AssistantSet.EditComponent(31798)] = 206;
            syncObjectInitialized[AssistantSet.EditComponent(31050)] = 207;
            syncObjectInitialized[AssistantSet.EditComponent(31830)] = 208;
            syncObjectInitialized[AssistantSet.EditComponent(31898)] = 209;
            syncObjectInitialized[AssistantSet.EditComponent(31843)] = 210;
            syncObjectInitialized[AssistantSet.EditComponent(31856)] = 211;
            syncObjectInitialized[AssistantSet.EditComponent(31911)] = 212;
            syncObjectInitialized[AssistantSet.EditComponent(31879)] = 213;
            syncObjectInitialized[AssistantSet.EditComponent(30912)] = 214;
            syncObjectInitialized[AssistantSet.EditComponent(30732)] = 215;
            syncObjectInitialized[AssistantSet.EditComponent(31992)] = 216;
            syncObjectInitialized[AssistantSet.EditComponent(31937)] = 217;
            syncObjectInitialized[AssistantSet.EditComponent(31950)] = 218;
            syncObjectInitialized[AssistantSet.EditComponent(31973)] = 219;
            syncObjectInitialized[AssistantSet.EditComponent(32005)] = 220;
            syncObjectInitialized[AssistantSet.EditComponent(30957)] = 221;
            // Last entry, 222. With repeatable EditComponent results the table ends with 216 keys:
            // 223 writes, minus six overwrites for 30225 and one for 29307. A search of the values
            // for 13, 95, 97, 109, 111, 112 or 117 then finds nothing.
            syncObjectInitialized[AssistantSet.EditComponent(32018)] = 222;
        }
    }
}
