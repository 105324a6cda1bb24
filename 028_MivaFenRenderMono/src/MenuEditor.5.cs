/*
 * Builds a shared lookup table from strings to small integers: the one method here replaces the
 * static previousWindow field with a new Dictionary<string, int> and fills it with one entry per
 * line. Each key comes from ServerEventArgs.ShowConfig and each value counts up from 0 to 223 in
 * line order. Nothing is returned or read back here, so the table matters only to code that reads
 * previousWindow after this method has run, and this method has to be called before any such
 * lookup. Each call creates a fresh dictionary, so calling it again discards the earlier table
 * instead of adding to it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of
        /// previousWindow. The body is a fixed sequence of 224 indexer writes, so every call pays
        /// for 224 ShowConfig calls and 224 hash inserts, even if the table already held the same
        /// data.
        /// </summary>
        private static void DisableToolbar()
        {
            // The new dictionary is put in the field before any entry is added. If a ShowConfig
            // call throws partway through, previousWindow is left holding a partly filled table,
            // not the old one. Code that kept a reference to the previous dictionary still sees
            // that object unchanged, because it is only dropped from this field, not cleared. The
            // default string comparer is used, so keys are matched by exact, case-sensitive text.
            previousWindow = new Dictionary<string, int>();
            // Entries are written through the indexer rather than Add, so an equal key produced
            // twice replaces the earlier value instead of throwing ArgumentException. A null key
            // would still throw ArgumentNullException. Example: after the method runs, looking up
            // the string that ShowConfig(29100) returns gives 0, and the one from
            // ShowConfig(29111) gives 1.
            previousWindow[ServerEventArgs.ShowConfig(29100)] = 0;
            previousWindow[ServerEventArgs.ShowConfig(29111)] = 1;
            previousWindow[ServerEventArgs.ShowConfig(29124)] = 2;
            previousWindow[ServerEventArgs.ShowConfig(29141)] = 3;
            previousWindow[ServerEventArgs.ShowConfig(29162)] = 4;
            previousWindow[ServerEventArgs.ShowConfig(29175)] = 5;
            previousWindow[ServerEventArgs.ShowConfig(29190)] = 6;
            // The value column stays strictly sequential even where the argument leaves the rising
            // pattern of the lines around it, as here. Each value is set by its position in this
            // list and is not computed from the argument, so inserting or removing a line means
            // renumbering everything after it to keep the values unique.
            previousWindow[ServerEventArgs.ShowConfig(29991)] = 7;
            previousWindow[ServerEventArgs.ShowConfig(29230)] = 8;
            previousWindow[ServerEventArgs.ShowConfig(29249)] = 9;
            previousWindow[ServerEventArgs.ShowConfig(29270)] = 10;
            previousWindow[ServerEventArgs.ShowConfig(29287)] = 11;
            previousWindow[ServerEventArgs.ShowConfig(29296)] = 12;
            // Argument 29307 is passed again further down, for value 140. If ShowConfig gives the
            // same string both times, that later write replaces this one, so the finished table
            // maps the key to 140 and no key keeps 13.
            previousWindow[ServerEventArgs.ShowConfig(29307)] = 13;
            previousWindow[ServerEventArgs.ShowConfig(29320)] = 14;
            previousWindow[ServerEventArgs.ShowConfig(29333)] = 15;
            previousWindow[ServerEventArgs.ShowConfig(29344)] = 16;
            previousWindow[ServerEventArgs.ShowConfig(29353)] = 17;
            previousWindow[ServerEventArgs.ShowConfig(29360)] = 18;
            previousWindow[ServerEventArgs.ShowConfig(29367)] = 19;
            previousWindow[ServerEventArgs.ShowConfig(29378)] = 20;
            previousWindow[ServerEventArgs.ShowConfig(29387)] = 21;
            previousWindow[ServerEventArgs.ShowConfig(29396)] = 22;
            previousWindow[ServerEventArgs.ShowConfig(29403)] = 23;
            previousWindow[ServerEventArgs.ShowConfig(29414)] = 24;
            previousWindow[ServerEventArgs.ShowConfig(29425)] = 25;
            previousWindow[ServerEventArgs.ShowConfig(29434)] = 26;
            previousWindow[ServerEventArgs.ShowConfig(29445)] = 27;
            previousWindow[ServerEventArgs.ShowConfig(29464)] = 28;
            previousWindow[ServerEventArgs.ShowConfig(29473)] = 29;
            previousWindow[ServerEventArgs.ShowConfig(29484)] = 30;
            previousWindow[ServerEventArgs.ShowConfig(29499)] = 31;
            previousWindow[ServerEventArgs.ShowConfig(29516)] = 32;
            // From here the arguments rise in steps of three for a long run, while the values
            // still rise by one. The value depends only on the line's place in the sequence, not
            // on the gap between arguments.
            previousWindow[ServerEventArgs.ShowConfig(29521)] = 33;
            previousWindow[ServerEventArgs.ShowConfig(29524)] = 34;
            previousWindow[ServerEventArgs.ShowConfig(29527)] = 35;
            previousWindow[ServerEventArgs.ShowConfig(29530)] = 36;
            previousWindow[ServerEventArgs.ShowConfig(29533)] = 37;
            previousWindow[ServerEventArgs.ShowConfig(29536)] = 38;
            previousWindow[ServerEventArgs.ShowConfig(29539)] = 39;
            previousWindow[ServerEventArgs.ShowConfig(29542)] = 40;
            previousWindow[ServerEventArgs.ShowConfig(29545)] = 41;
            previousWindow[ServerEventArgs.ShowConfig(29548)] = 42;
            previousWindow[ServerEventArgs.ShowConfig(29551)] = 43;
            previousWindow[ServerEventArgs.ShowConfig(29554)] = 44;
            previousWindow[ServerEventArgs.ShowConfig(29557)] = 45;
            previousWindow[ServerEventArgs.ShowConfig(29560)] = 46;
            previousWindow[ServerEventArgs.ShowConfig(29563)] = 47;
            previousWindow[ServerEventArgs.ShowConfig(29566)] = 48;
            previousWindow[ServerEventArgs.ShowConfig(29569)] = 49;
            previousWindow[ServerEventArgs.ShowConfig(29572)] = 50;
            previousWindow[ServerEventArgs.ShowConfig(29575)] = 51;
            previousWindow[ServerEventArgs.ShowConfig(29578)] = 52;
            previousWindow[ServerEventArgs.ShowConfig(29581)] = 53;
            previousWindow[ServerEventArgs.ShowConfig(29584)] = 54;
            previousWindow[ServerEventArgs.ShowConfig(29587)] = 55;
            previousWindow[ServerEventArgs.ShowConfig(29590)] = 56;
            previousWindow[ServerEventArgs.ShowConfig(29593)] = 57;
            previousWindow[ServerEventArgs.ShowConfig(29596)] = 58;
            previousWindow[ServerEventArgs.ShowConfig(29599)] = 59;
            previousWindow[ServerEventArgs.ShowConfig(29622)] = 60;
            previousWindow[ServerEventArgs.ShowConfig(29641)] = 61;
            previousWindow[ServerEventArgs.ShowConfig(29666)] = 62;
            previousWindow[ServerEventArgs.ShowConfig(29689)] = 63;
            // Another argument out of the surrounding order. As with every line, its value, 64,
            // comes from position alone.
            previousWindow[ServerEventArgs.ShowConfig(30413)] = 64;
            previousWindow[ServerEventArgs.ShowConfig(29729)] = 65;
            previousWindow[ServerEventArgs.ShowConfig(29732)] = 66;
            previousWindow[ServerEventArgs.ShowConfig(29735)] = 67;
            previousWindow[ServerEventArgs.ShowConfig(29738)] = 68;
            previousWindow[ServerEventArgs.ShowConfig(29741)] = 69;
            previousWindow[ServerEventArgs.ShowConfig(29744)] = 70;
            previousWindow[ServerEventArgs.ShowConfig(29747)] = 71;
            previousWindow[ServerEventArgs.ShowConfig(29750)] = 72;
            previousWindow[ServerEventArgs.ShowConfig(29753)] = 73;
            previousWindow[ServerEventArgs.ShowConfig(29756)] = 74;
            previousWindow[ServerEventArgs.ShowConfig(29759)] = 75;
            previousWindow[ServerEventArgs.ShowConfig(29762)] = 76;
            previousWindow[ServerEventArgs.ShowConfig(29765)] = 77;
            previousWindow[ServerEventArgs.ShowConfig(29768)] = 78;
            previousWindow[ServerEventArgs.ShowConfig(29771)] = 79;
            previousWindow[ServerEventArgs.ShowConfig(29774)] = 80;
            previousWindow[ServerEventArgs.ShowConfig(29777)] = 81;
            previousWindow[ServerEventArgs.ShowConfig(29780)] = 82;
            previousWindow[ServerEventArgs.ShowConfig(29783)] = 83;
            previousWindow[ServerEventArgs.ShowConfig(29786)] = 84;
            previousWindow[ServerEventArgs.ShowConfig(29789)] = 85;
            previousWindow[ServerEventArgs.ShowConfig(29792)] = 86;
            previousWindow[ServerEventArgs.ShowConfig(29795)] = 87;
            previousWindow[ServerEventArgs.ShowConfig(29798)] = 88;
            previousWindow[ServerEventArgs.ShowConfig(29801)] = 89;
            previousWindow[ServerEventArgs.ShowConfig(29804)] = 90;
            previousWindow[ServerEventArgs.ShowConfig(29807)] = 91;
            previousWindow[ServerEventArgs.ShowConfig(29826)] = 92;
            previousWindow[ServerEventArgs.ShowConfig(29833)] = 93;
            previousWindow[ServerEventArgs.ShowConfig(29854)] = 94;
            // Argument 30225 is also passed for values 97, 109, 111, 112, 117 and 125. If
            // ShowConfig returns equal strings for equal arguments, all these lines write the same
            // key, and each write replaces the previous one. That key then ends up mapped to 125,
            // and the values 95, 97, 109, 111, 112 and 117 are not held by any key in the finished
            // table.
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 95;
            previousWindow[ServerEventArgs.ShowConfig(36199)] = 96;
            // Second write of the 30225 key. Under equal ShowConfig results it replaces the 95
            // stored two lines above with 97, and that value is replaced again further down.
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 97;
            previousWindow[ServerEventArgs.ShowConfig(30238)] = 98;
            previousWindow[ServerEventArgs.ShowConfig(29946)] = 99;
            previousWindow[ServerEventArgs.ShowConfig(30267)] = 100;
            previousWindow[ServerEventArgs.ShowConfig(30348)] = 101;
            previousWindow[ServerEventArgs.ShowConfig(30145)] = 102;
            previousWindow[ServerEventArgs.ShowConfig(30158)] = 103;
            previousWindow[ServerEventArgs.ShowConfig(30435)] = 104;
            previousWindow[ServerEventArgs.ShowConfig(30365)] = 105;
            previousWindow[ServerEventArgs.ShowConfig(31459)] = 106;
            previousWindow[ServerEventArgs.ShowConfig(30066)] = 107;
            previousWindow[ServerEventArgs.ShowConfig(30667)] = 108;
            // Another write of the 30225 key, replacing whatever that key held with 109. The same
            // key is written again at 111, 112, 117 and 125, so 109 does not survive either.
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 109;
            previousWindow[ServerEventArgs.ShowConfig(31572)] = 110;
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 111;
            // Two writes of the 30225 key in a row: the first stores 111 and is replaced at once
            // by 112. The net effect of the pair is the same as the second line alone.
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 112;
            previousWindow[ServerEventArgs.ShowConfig(29710)] = 113;
            previousWindow[ServerEventArgs.ShowConfig(29209)] = 114;
            previousWindow[ServerEventArgs.ShowConfig(30014)] = 115;
            previousWindow[ServerEventArgs.ShowConfig(30292)] = 116;
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 117;
            previousWindow[ServerEventArgs.ShowConfig(30132)] = 118;
            previousWindow[ServerEventArgs.ShowConfig(30600)] = 119;
            previousWindow[ServerEventArgs.ShowConfig(30456)] = 120;
            previousWindow[ServerEventArgs.ShowConfig(30820)] = 121;
            previousWindow[ServerEventArgs.ShowConfig(31924)] = 122;
            previousWindow[ServerEventArgs.ShowConfig(30093)] = 123;
            previousWindow[ServerEventArgs.ShowConfig(30745)] = 124;
            // Last write of the 30225 key, so 125 is the value that key keeps once the method
            // finishes. Lookups by that string return 125, never any of the earlier numbers
            // written to it.
            previousWindow[ServerEventArgs.ShowConfig(30225)] = 125;
            previousWindow[ServerEventArgs.ShowConfig(32037)] = 126;
            previousWindow[ServerEventArgs.ShowConfig(31553)] = 127;
            previousWindow[ServerEventArgs.ShowConfig(29875)] = 128;
            previousWindow[ServerEventArgs.ShowConfig(29896)] = 129;
            previousWindow[ServerEventArgs.ShowConfig(29905)] = 130;
            previousWindow[ServerEventArgs.ShowConfig(29974)] = 131;
            previousWindow[ServerEventArgs.ShowConfig(29939)] = 132;
            previousWindow[ServerEventArgs.ShowConfig(30925)] = 133;
            previousWindow[ServerEventArgs.ShowConfig(29959)] = 134;
            previousWindow[ServerEventArgs.ShowConfig(30510)] = 135;
            previousWindow[ServerEventArgs.ShowConfig(31101)] = 136;
            previousWindow[ServerEventArgs.ShowConfig(30618)] = 137;
            previousWindow[ServerEventArgs.ShowConfig(30039)] = 138;
            previousWindow[ServerEventArgs.ShowConfig(30794)] = 139;
            // Repeats the argument used for value 13. Under equal ShowConfig results this replaces
            // 13 with 140 for that key, because it runs later in the sequence.
            previousWindow[ServerEventArgs.ShowConfig(29307)] = 140;
            previousWindow[ServerEventArgs.ShowConfig(31018)] = 141;
            previousWindow[ServerEventArgs.ShowConfig(30467)] = 142;
            previousWindow[ServerEventArgs.ShowConfig(30944)] = 143;
            previousWindow[ServerEventArgs.ShowConfig(30861)] = 144;
            previousWindow[ServerEventArgs.ShowConfig(30995)] = 145;
            previousWindow[ServerEventArgs.ShowConfig(31074)] = 146;
            previousWindow[ServerEventArgs.ShowConfig(30424)] = 147;
            previousWindow[ServerEventArgs.ShowConfig(30815)] = 148;
            previousWindow[ServerEventArgs.ShowConfig(30206)] = 149;
            previousWindow[ServerEventArgs.ShowConfig(30177)] = 150;
            previousWindow[ServerEventArgs.ShowConfig(30536)] = 151;
            previousWindow[ServerEventArgs.ShowConfig(30771)] = 152;
            previousWindow[ServerEventArgs.ShowConfig(30672)] = 153;
            previousWindow[ServerEventArgs.ShowConfig(30319)] = 154;
            previousWindow[ServerEventArgs.ShowConfig(30891)] = 155;
            previousWindow[ServerEventArgs.ShowConfig(30846)] = 156;
            previousWindow[ServerEventArgs.ShowConfig(30968)] = 157;
            previousWindow[ServerEventArgs.ShowConfig(30388)] = 158;
            // From this point the arguments no longer follow their numeric order, while the values
            // still rise by one per line. Anyone changing this block should keep the values
            // sequential and check that a new argument does not repeat one used above, or an
            // earlier entry will be replaced without any error.
            previousWindow[ServerEventArgs.ShowConfig(31175)] = 159;
            previousWindow[ServerEventArgs.ShowConfig(31120)] = 160;
            previousWindow[ServerEventArgs.ShowConfig(31133)] = 161;
            previousWindow[ServerEventArgs.ShowConfig(31199)] = 162;
            previousWindow[ServerEventArgs.ShowConfig(31156)] = 163;
            previousWindow[ServerEventArgs.ShowConfig(31188)] = 164;
            previousWindow[ServerEventArgs.ShowConfig(30613)] = 165;
            previousWindow[ServerEventArgs.ShowConfig(31212)] = 166;
            previousWindow[ServerEventArgs.ShowConfig(31284)] = 167;
            previousWindow[ServerEventArgs.ShowConfig(31229)] = 168;
            previousWindow[ServerEventArgs.ShowConfig(31242)] = 169;
            previousWindow[ServerEventArgs.ShowConfig(31265)] = 170;
            previousWindow[ServerEventArgs.ShowConfig(31352)] = 171;
            previousWindow[ServerEventArgs.ShowConfig(31297)] = 172;
            previousWindow[ServerEventArgs.ShowConfig(31310)] = 173;
            previousWindow[ServerEventArgs.ShowConfig(31333)] = 174;
            previousWindow[ServerEventArgs.ShowConfig(30839)] = 175;
            previousWindow[ServerEventArgs.ShowConfig(31365)] = 176;
            previousWindow[ServerEventArgs.ShowConfig(31433)] = 177;
            previousWindow[ServerEventArgs.ShowConfig(31378)] = 178;
            previousWindow[ServerEventArgs.ShowConfig(31391)] = 179;
            previousWindow[ServerEventArgs.ShowConfig(31446)] = 180;
            previousWindow[ServerEventArgs.ShowConfig(31414)] = 181;
            previousWindow[ServerEventArgs.ShowConfig(31057)] = 182;
            previousWindow[ServerEventArgs.ShowConfig(30654)] = 183;
            previousWindow[ServerEventArgs.ShowConfig(31527)] = 184;
            previousWindow[ServerEventArgs.ShowConfig(31472)] = 185;
            previousWindow[ServerEventArgs.ShowConfig(31485)] = 186;
            previousWindow[ServerEventArgs.ShowConfig(31508)] = 187;
            previousWindow[ServerEventArgs.ShowConfig(31540)] = 188;
            // Lookups by other code must use exactly the string ShowConfig produced for the key. A
            // string that differs only in letter case or spacing is a separate key and would not
            // find this entry under the default comparer.
            previousWindow[ServerEventArgs.ShowConfig(30880)] = 189;
            previousWindow[ServerEventArgs.ShowConfig(30750)] = 190;
            previousWindow[ServerEventArgs.ShowConfig(31640)] = 191;
            previousWindow[ServerEventArgs.ShowConfig(31585)] = 192;
            previousWindow[ServerEventArgs.ShowConfig(31598)] = 193;
            previousWindow[ServerEventArgs.ShowConfig(31664)] = 194;
            previousWindow[ServerEventArgs.ShowConfig(31621)] = 195;
            previousWindow[ServerEventArgs.ShowConfig(31653)] = 196;
            previousWindow[ServerEventArgs.ShowConfig(30697)] = 197;
            previousWindow[ServerEventArgs.ShowConfig(31677)] = 198;
            previousWindow[ServerEventArgs.ShowConfig(31749)] = 199;
            previousWindow[ServerEventArgs.ShowConfig(31694)] = 200;
            previousWindow[ServerEventArgs.ShowConfig(31707)] = 201;
            previousWindow[ServerEventArgs.ShowConfig(31730)] = 202;
            previousWindow[ServerEventArgs.ShowConfig(31817)] = 203;
            previousWindow[ServerEventArgs.ShowConfig(31762)] = 204;
            previousWindow[ServerEventArgs.ShowConfig(31775)] = 205;
            previousWindow[ServerEventArgs.ShowConfig(31798)] = 206;
            previousWindow[ServerEventArgs.ShowConfig(31050)] = 207;
            previousWindow[ServerEventArgs.ShowConfig(31830)] = 208;
            previousWindow[ServerEventArgs.ShowConfig(31898)] = 209;
            previousWindow[ServerEventArgs.ShowConfig(31843)] = 210;
            previousWindow[ServerEventArgs.ShowConfig(31856)] = 211;
            previousWindow[ServerEventArgs.ShowConfig(31911)] = 212;
            previousWindow[ServerEventArgs.ShowConfig(31879)] = 213;
            previousWindow[ServerEventArgs.ShowConfig(30912)] = 214;
            previousWindow[ServerEventArgs.ShowConfig(30732)] = 215;
            previousWindow[ServerEventArgs.ShowConfig(31992)] = 216;
            previousWindow[ServerEventArgs.ShowConfig(31937)] = 217;
            previousWindow[ServerEventArgs.ShowConfig(31950)] = 218;
            previousWindow[ServerEventArgs.ShowConfig(31973)] = 219;
            previousWindow[ServerEventArgs.ShowConfig(32005)] = 220;
            previousWindow[ServerEventArgs.ShowConfig(30957)] = 221;
            previousWindow[ServerEventArgs.ShowConfig(32018)] = 222;
            // Final entry, so the values stored span 0 to 223. The dictionary's Count can still be
            // below 224: whenever two lines produce equal keys, they collapse into one entry that
            // holds the later value. With the repeats above of 30225 and 29307, and equal results
            // for equal arguments, Count would be 217.
            previousWindow[ServerEventArgs.ShowConfig(31039)] = 223;
        }
    }
}
