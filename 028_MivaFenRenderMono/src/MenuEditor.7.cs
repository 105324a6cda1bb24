/*
 * Builds a static lookup table that maps strings to small integer codes, 0 through 222, for other
 * parts of MenuEditor to read. Every key is produced at run time by ServerEventArgs.ShowConfig
 * from a numeric argument, so the key strings never appear in this source. Each value is a literal
 * written beside its key. ConnectNetwork must run before any code reads syncObjectToken, because
 * it both creates and fills the dictionary, and each call swaps in a fresh instance. The
 * dictionary is built without a comparer, so lookups match keys by exact, case-sensitive ordinal
 * string equality.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    partial class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Takes no input and returns nothing; its result is the change to the static field
        /// syncObjectToken. It runs 223 indexer assignments in source order. The final contents
        /// depend only on what ShowConfig returns for each argument, and on which assignment comes
        /// last for a repeated key. Nothing here removes an entry or reads the table back.
        /// </summary>
        static void ConnectNetwork()
        {
            // A new dictionary is made on every call rather than clearing the old one. Code that
            // kept a reference to an earlier instance keeps seeing that instance, while code that
            // reads the field afresh gets the rebuilt one.
            syncObjectToken = new Dictionary<string, int>();
            // Each line calls ShowConfig to get the key and pairs it with a literal code; the code
            // is not computed from the argument. The indexer is used instead of Add, so a key that
            // is already present has its value replaced and no ArgumentException is thrown, which
            // means the last line for a key wins.
            syncObjectToken[ServerEventArgs.ShowConfig(29100)] = 0;
            syncObjectToken[ServerEventArgs.ShowConfig(29111)] = 1;
            syncObjectToken[ServerEventArgs.ShowConfig(29124)] = 2;
            syncObjectToken[ServerEventArgs.ShowConfig(29141)] = 3;
            syncObjectToken[ServerEventArgs.ShowConfig(29162)] = 4;
            syncObjectToken[ServerEventArgs.ShowConfig(29175)] = 5;
            syncObjectToken[ServerEventArgs.ShowConfig(29190)] = 6;
            // This argument does not continue the rising run of its neighbours, yet the value
            // still follows line order (7 after 6). Since values are never derived from arguments,
            // reordering these lines changes nothing except which assignment wins for a repeated
            // key.
            syncObjectToken[ServerEventArgs.ShowConfig(29991)] = 7;
            syncObjectToken[ServerEventArgs.ShowConfig(29230)] = 8;
            syncObjectToken[ServerEventArgs.ShowConfig(29249)] = 9;
            syncObjectToken[ServerEventArgs.ShowConfig(29270)] = 10;
            syncObjectToken[ServerEventArgs.ShowConfig(29287)] = 11;
            syncObjectToken[ServerEventArgs.ShowConfig(29296)] = 12;
            syncObjectToken[ServerEventArgs.ShowConfig(29307)] = 13;
            syncObjectToken[ServerEventArgs.ShowConfig(29320)] = 14;
            syncObjectToken[ServerEventArgs.ShowConfig(29333)] = 15;
            syncObjectToken[ServerEventArgs.ShowConfig(29344)] = 16;
            syncObjectToken[ServerEventArgs.ShowConfig(29353)] = 17;
            syncObjectToken[ServerEventArgs.ShowConfig(29360)] = 18;
            syncObjectToken[ServerEventArgs.ShowConfig(29367)] = 19;
            syncObjectToken[ServerEventArgs.ShowConfig(29378)] = 20;
            syncObjectToken[ServerEventArgs.ShowConfig(29387)] = 21;
            syncObjectToken[ServerEventArgs.ShowConfig(29396)] = 22;
            syncObjectToken[ServerEventArgs.ShowConfig(29403)] = 23;
            syncObjectToken[ServerEventArgs.ShowConfig(29414)] = 24;
            syncObjectToken[ServerEventArgs.ShowConfig(29425)] = 25;
            syncObjectToken[ServerEventArgs.ShowConfig(29434)] = 26;
            syncObjectToken[ServerEventArgs.ShowConfig(29445)] = 27;
            syncObjectToken[ServerEventArgs.ShowConfig(29464)] = 28;
            syncObjectToken[ServerEventArgs.ShowConfig(29473)] = 29;
            syncObjectToken[ServerEventArgs.ShowConfig(29484)] = 30;
            syncObjectToken[ServerEventArgs.ShowConfig(29499)] = 31;
            syncObjectToken[ServerEventArgs.ShowConfig(29516)] = 32;
            syncObjectToken[ServerEventArgs.ShowConfig(29521)] = 33;
            syncObjectToken[ServerEventArgs.ShowConfig(29524)] = 34;
            syncObjectToken[ServerEventArgs.ShowConfig(29527)] = 35;
            syncObjectToken[ServerEventArgs.ShowConfig(29530)] = 36;
            syncObjectToken[ServerEventArgs.ShowConfig(29533)] = 37;
            syncObjectToken[ServerEventArgs.ShowConfig(29536)] = 38;
            syncObjectToken[ServerEventArgs.ShowConfig(29539)] = 39;
            syncObjectToken[ServerEventArgs.ShowConfig(29542)] = 40;
            syncObjectToken[ServerEventArgs.ShowConfig(29545)] = 41;
            syncObjectToken[ServerEventArgs.ShowConfig(29548)] = 42;
            syncObjectToken[ServerEventArgs.ShowConfig(29551)] = 43;
            syncObjectToken[ServerEventArgs.ShowConfig(29554)] = 44;
            syncObjectToken[ServerEventArgs.ShowConfig(29557)] = 45;
            syncObjectToken[ServerEventArgs.ShowConfig(29560)] = 46;
            syncObjectToken[ServerEventArgs.ShowConfig(29563)] = 47;
            syncObjectToken[ServerEventArgs.ShowConfig(29566)] = 48;
            syncObjectToken[ServerEventArgs.ShowConfig(29569)] = 49;
            syncObjectToken[ServerEventArgs.ShowConfig(29572)] = 50;
            syncObjectToken[ServerEventArgs.ShowConfig(29575)] = 51;
            syncObjectToken[ServerEventArgs.ShowConfig(29578)] = 52;
            syncObjectToken[ServerEventArgs.ShowConfig(29581)] = 53;
            syncObjectToken[ServerEventArgs.ShowConfig(29584)] = 54;
            syncObjectToken[ServerEventArgs.ShowConfig(29587)] = 55;
            syncObjectToken[ServerEventArgs.ShowConfig(29590)] = 56;
            syncObjectToken[ServerEventArgs.ShowConfig(29593)] = 57;
            syncObjectToken[ServerEventArgs.ShowConfig(29596)] = 58;
            syncObjectToken[ServerEventArgs.ShowConfig(29599)] = 59;
            syncObjectToken[ServerEventArgs.ShowConfig(29622)] = 60;
            syncObjectToken[ServerEventArgs.ShowConfig(29641)] = 61;
            syncObjectToken[ServerEventArgs.ShowConfig(29666)] = 62;
            syncObjectToken[ServerEventArgs.ShowConfig(29689)] = 63;
            syncObjectToken[ServerEventArgs.ShowConfig(30413)] = 64;
            syncObjectToken[ServerEventArgs.ShowConfig(29729)] = 65;
            syncObjectToken[ServerEventArgs.ShowConfig(29732)] = 66;
            syncObjectToken[ServerEventArgs.ShowConfig(29735)] = 67;
            syncObjectToken[ServerEventArgs.ShowConfig(29738)] = 68;
            syncObjectToken[ServerEventArgs.ShowConfig(29741)] = 69;
            syncObjectToken[ServerEventArgs.ShowConfig(29744)] = 70;
            syncObjectToken[ServerEventArgs.ShowConfig(29747)] = 71;
            syncObjectToken[ServerEventArgs.ShowConfig(29750)] = 72;
            syncObjectToken[ServerEventArgs.ShowConfig(29753)] = 73;
            syncObjectToken[ServerEventArgs.ShowConfig(29756)] = 74;
            syncObjectToken[ServerEventArgs.ShowConfig(29759)] = 75;
            syncObjectToken[ServerEventArgs.ShowConfig(29762)] = 76;
            syncObjectToken[ServerEventArgs.ShowConfig(29765)] = 77;
            syncObjectToken[ServerEventArgs.ShowConfig(29768)] = 78;
            syncObjectToken[ServerEventArgs.ShowConfig(29771)] = 79;
            syncObjectToken[ServerEventArgs.ShowConfig(29774)] = 80;
            syncObjectToken[ServerEventArgs.ShowConfig(29777)] = 81;
            syncObjectToken[ServerEventArgs.ShowConfig(29780)] = 82;
            syncObjectToken[ServerEventArgs.ShowConfig(29783)] = 83;
            syncObjectToken[ServerEventArgs.ShowConfig(29786)] = 84;
            syncObjectToken[ServerEventArgs.ShowConfig(29789)] = 85;
            syncObjectToken[ServerEventArgs.ShowConfig(29792)] = 86;
            syncObjectToken[ServerEventArgs.ShowConfig(29795)] = 87;
            syncObjectToken[ServerEventArgs.ShowConfig(29798)] = 88;
            syncObjectToken[ServerEventArgs.ShowConfig(29801)] = 89;
            syncObjectToken[ServerEventArgs.ShowConfig(29804)] = 90;
            syncObjectToken[ServerEventArgs.ShowConfig(29807)] = 91;
            syncObjectToken[ServerEventArgs.ShowConfig(29826)] = 92;
            syncObjectToken[ServerEventArgs.ShowConfig(29833)] = 93;
            syncObjectToken[ServerEventArgs.ShowConfig(29854)] = 94;
            // Argument 30225 is passed here for code 95, and again for codes 97, 109, 111, 112,
            // 117 and 125. If ShowConfig yields the same string each time, each later line
            // overwrites this one, and a lookup of that key returns 125, the value from the last
            // of them.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 95;
            syncObjectToken[ServerEventArgs.ShowConfig(36199)] = 96;
            // Second use of argument 30225. Assuming the same string comes back, the key now holds
            // 97 instead of 95, and no key holds 95 any more.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 97;
            syncObjectToken[ServerEventArgs.ShowConfig(30238)] = 98;
            syncObjectToken[ServerEventArgs.ShowConfig(29946)] = 99;
            syncObjectToken[ServerEventArgs.ShowConfig(30267)] = 100;
            syncObjectToken[ServerEventArgs.ShowConfig(30348)] = 101;
            syncObjectToken[ServerEventArgs.ShowConfig(30145)] = 102;
            syncObjectToken[ServerEventArgs.ShowConfig(30158)] = 103;
            syncObjectToken[ServerEventArgs.ShowConfig(30435)] = 104;
            syncObjectToken[ServerEventArgs.ShowConfig(30365)] = 105;
            syncObjectToken[ServerEventArgs.ShowConfig(31459)] = 106;
            syncObjectToken[ServerEventArgs.ShowConfig(30066)] = 107;
            syncObjectToken[ServerEventArgs.ShowConfig(30667)] = 108;
            // Third use of 30225; under the same assumption the key moves to 109, so 97 is no
            // longer held by any key.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 109;
            syncObjectToken[ServerEventArgs.ShowConfig(31572)] = 110;
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 111;
            // Codes 111 and 112 both come from 30225 on consecutive lines, so 111 is overwritten
            // at once and only 112 stays until the next use of that argument.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 112;
            syncObjectToken[ServerEventArgs.ShowConfig(29710)] = 113;
            syncObjectToken[ServerEventArgs.ShowConfig(29209)] = 114;
            syncObjectToken[ServerEventArgs.ShowConfig(30014)] = 115;
            syncObjectToken[ServerEventArgs.ShowConfig(30292)] = 116;
            // Another use of 30225; the key now holds 117, and 112 is left with no key.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 117;
            syncObjectToken[ServerEventArgs.ShowConfig(30132)] = 118;
            syncObjectToken[ServerEventArgs.ShowConfig(30600)] = 119;
            syncObjectToken[ServerEventArgs.ShowConfig(30456)] = 120;
            syncObjectToken[ServerEventArgs.ShowConfig(30820)] = 121;
            syncObjectToken[ServerEventArgs.ShowConfig(31924)] = 122;
            syncObjectToken[ServerEventArgs.ShowConfig(30093)] = 123;
            syncObjectToken[ServerEventArgs.ShowConfig(30745)] = 124;
            // Last use of 30225, so its key ends with code 125. Counting the repeats of this
            // argument and of 29307, at least seven of the codes 0 to 222 end up held by no key,
            // provided ShowConfig returns equal strings for equal arguments.
            syncObjectToken[ServerEventArgs.ShowConfig(30225)] = 125;
            syncObjectToken[ServerEventArgs.ShowConfig(32037)] = 126;
            syncObjectToken[ServerEventArgs.ShowConfig(31553)] = 127;
            syncObjectToken[ServerEventArgs.ShowConfig(29875)] = 128;
            syncObjectToken[ServerEventArgs.ShowConfig(29896)] = 129;
            syncObjectToken[ServerEventArgs.ShowConfig(29905)] = 130;
            syncObjectToken[ServerEventArgs.ShowConfig(29974)] = 131;
            syncObjectToken[ServerEventArgs.ShowConfig(29939)] = 132;
            syncObjectToken[ServerEventArgs.ShowConfig(30925)] = 133;
            syncObjectToken[ServerEventArgs.ShowConfig(29959)] = 134;
            syncObjectToken[ServerEventArgs.ShowConfig(30510)] = 135;
            syncObjectToken[ServerEventArgs.ShowConfig(31101)] = 136;
            syncObjectToken[ServerEventArgs.ShowConfig(30618)] = 137;
            syncObjectToken[ServerEventArgs.ShowConfig(30039)] = 138;
            syncObjectToken[ServerEventArgs.ShowConfig(30794)] = 139;
            // Argument 29307 was already used for code 13. If the same string comes back, this
            // line replaces 13 with 140, so a lookup on that key yields 140, never 13.
            syncObjectToken[ServerEventArgs.ShowConfig(29307)] = 140;
            syncObjectToken[ServerEventArgs.ShowConfig(31018)] = 141;
            syncObjectToken[ServerEventArgs.ShowConfig(30467)] = 142;
            syncObjectToken[ServerEventArgs.ShowConfig(30944)] = 143;
            syncObjectToken[ServerEventArgs.ShowConfig(30861)] = 144;
            syncObjectToken[ServerEventArgs.ShowConfig(30995)] = 145;
            syncObjectToken[ServerEventArgs.ShowConfig(31074)] = 146;
            syncObjectToken[ServerEventArgs.ShowConfig(30424)] = 147;
            syncObjectToken[ServerEventArgs.ShowConfig(30815)] = 148;
            syncObjectToken[ServerEventArgs.ShowConfig(30206)] = 149;
            syncObjectToken[ServerEventArgs.ShowConfig(30177)] = 150;
            syncObjectToken[ServerEventArgs.ShowConfig(30536)] = 151;
            syncObjectToken[ServerEventArgs.ShowConfig(30771)] = 152;
            syncObjectToken[ServerEventArgs.ShowConfig(30672)] = 153;
            syncObjectToken[ServerEventArgs.ShowConfig(30319)] = 154;
            syncObjectToken[ServerEventArgs.ShowConfig(30891)] = 155;
            syncObjectToken[ServerEventArgs.ShowConfig(30846)] = 156;
            syncObjectToken[ServerEventArgs.ShowConfig(30968)] = 157;
            syncObjectToken[ServerEventArgs.ShowConfig(30388)] = 158;
            syncObjectToken[ServerEventArgs.ShowConfig(31175)] = 159;
            syncObjectToken[ServerEventArgs.ShowConfig(31120)] = 160;
            syncObjectToken[ServerEventArgs.ShowConfig(31133)] = 161;
            syncObjectToken[ServerEventArgs.ShowConfig(31199)] = 162;
            syncObjectToken[ServerEventArgs.ShowConfig(31156)] = 163;
            syncObjectToken[ServerEventArgs.ShowConfig(31188)] = 164;
            syncObjectToken[ServerEventArgs.ShowConfig(30613)] = 165;
            syncObjectToken[ServerEventArgs.ShowConfig(31212)] = 166;
            syncObjectToken[ServerEventArgs.ShowConfig(31284)] = 167;
            syncObjectToken[ServerEventArgs.ShowConfig(31229)] = 168;
            syncObjectToken[ServerEventArgs.ShowConfig(31242)] = 169;
            syncObjectToken[ServerEventArgs.ShowConfig(31265)] = 170;
            syncObjectToken[ServerEventArgs.ShowConfig(31352)] = 171;
            syncObjectToken[ServerEventArgs.ShowConfig(31297)] = 172;
            syncObjectToken[ServerEventArgs.ShowConfig(31310)] = 173;
            syncObjectToken[ServerEventArgs.ShowConfig(31333)] = 174;
            syncObjectToken[ServerEventArgs.ShowConfig(30839)] = 175;
            syncObjectToken[ServerEventArgs.ShowConfig(31365)] = 176;
            syncObjectToken[ServerEventArgs.ShowConfig(31433)] = 177;
            syncObjectToken[ServerEventArgs.ShowConfig(31378)] = 178;
            syncObjectToken[ServerEventArgs.ShowConfig(31391)] = 179;
            syncObjectToken[ServerEventArgs.ShowConfig(31446)] = 180;
            syncObjectToken[ServerEventArgs.ShowConfig(31414)] = 181;
            syncObjectToken[ServerEventArgs.ShowConfig(31057)] = 182;
            syncObjectToken[ServerEventArgs.ShowConfig(30654)] = 183;
            syncObjectToken[ServerEventArgs.ShowConfig(31527)] = 184;
            syncObjectToken[ServerEventArgs.ShowConfig(31472)] = 185;
            syncObjectToken[ServerEventArgs.ShowConfig(31485)] = 186;
            syncObjectToken[ServerEventArgs.ShowConfig(31508)] = 187;
            syncObjectToken[ServerEventArgs.ShowConfig(31540)] = 188;
            syncObjectToken[ServerEventArgs.ShowConfig(30880)] = 189;
            syncObjectToken[ServerEventArgs.ShowConfig(30750)] = 190;
            syncObjectToken[ServerEventArgs.ShowConfig(31640)] = 191;
            syncObjectToken[ServerEventArgs.ShowConfig(31585)] = 192;
            syncObjectToken[ServerEventArgs.ShowConfig(31598)] = 193;
            syncObjectToken[ServerEventArgs.ShowConfig(31664)] = 194;
            syncObjectToken[ServerEventArgs.ShowConfig(31621)] = 195;
            syncObjectToken[ServerEventArgs.ShowConfig(31653)] = 196;
            syncObjectToken[ServerEventArgs.ShowConfig(30697)] = 197;
            syncObjectToken[ServerEventArgs.ShowConfig(31677)] = 198;
            syncObjectToken[ServerEventArgs.ShowConfig(31749)] = 199;
            syncObjectToken[ServerEventArgs.ShowConfig(31694)] = 200;
            syncObjectToken[ServerEventArgs.ShowConfig(31707)] = 201;
            syncObjectToken[ServerEventArgs.ShowConfig(31730)] = 202;
            syncObjectToken[ServerEventArgs.ShowConfig(31817)] = 203;
            syncObjectToken[ServerEventArgs.ShowConfig(31762)] = 204;
            syncObjectToken[ServerEventArgs.ShowConfig(31775)] = 205;
            syncObjectToken[ServerEventArgs.ShowConfig(31798)] = 206;
            syncObjectToken[ServerEventArgs.ShowConfig(31050)] = 207;
            syncObjectToken[ServerEventArgs.ShowConfig(31830)] = 208;
            syncObjectToken[ServerEventArgs.ShowConfig(31898)] = 209;
            syncObjectToken[ServerEventArgs.ShowConfig(31843)] = 210;
            syncObjectToken[ServerEventArgs.ShowConfig(31856)] = 211;
            syncObjectToken[ServerEventArgs.ShowConfig(31911)] = 212;
            syncObjectToken[ServerEventArgs.ShowConfig(31879)] = 213;
            syncObjectToken[ServerEventArgs.ShowConfig(30912)] = 214;
            syncObjectToken[ServerEventArgs.ShowConfig(30732)] = 215;
            syncObjectToken[ServerEventArgs.ShowConfig(31992)] = 216;
            syncObjectToken[ServerEventArgs.ShowConfig(31937)] = 217;
            syncObjectToken[ServerEventArgs.ShowConfig(31950)] = 218;
            syncObjectToken[ServerEventArgs.ShowConfig(31973)] = 219;
            syncObjectToken[ServerEventArgs.ShowConfig(32005)] = 220;
            syncObjectToken[ServerEventArgs.ShowConfig(30957)] = 221;
            // Last entry, and 222 is the highest code written. An entry added after it would need
            // a literal that no line here uses yet, such as 223. An argument whose string is
            // already present would overwrite that key's value instead of adding an entry.
            syncObjectToken[ServerEventArgs.ShowConfig(32018)] = 222;
        }


    }
}
