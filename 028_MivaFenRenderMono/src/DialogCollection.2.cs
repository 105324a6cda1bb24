/*
 * Fills a static string-to-integer table, cancelInitialized, with one entry per statement. Each
 * key is whatever PaneStack.CloneDirectory returns for a fixed integer argument, and each value is
 * the next integer from 0 through 222, in the order the statements appear. The single method
 * rebuilds the table from scratch each time it runs, so its contents depend only on statement
 * order and on what CloneDirectory returns. Entries are written through the dictionary indexer, so
 * a later assignment with an equal key replaces an earlier one; this applies to the repeated
 * arguments below. Any lookup that runs before the method finishes sees only the entries written
 * so far.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace the static
        /// cancelInitialized field with a newly built map. Each statement after the first calls
        /// CloneDirectory with a literal argument and stores the resulting string as a key paired
        /// with a running count, so statement k (counting from zero) writes value k. Running it
        /// twice gives equal contents if CloneDirectory is deterministic, but the second call
        /// installs a new instance rather than clearing the old one.
        /// </summary>
        private static void DisconnectRegistry()
        {

            // A new Dictionary is created instead of clearing the existing one, so code that
            // captured the previous instance keeps the old contents, while code that reads the
            // field afresh sees the new one. No comparer is passed, so keys are matched with the
            // default ordinal, case-sensitive string equality, and two keys that differ only in
            // letter case become separate entries. The field is assigned before any entry is
            // added, so during the fill it already points to a partially filled map.
            DialogCollection.cancelInitialized = new Dictionary<string, int>();
            // Indexer assignment is used rather than Add. Add would throw ArgumentException on a
            // repeated key, whereas the indexer silently overwrites, which matters for the
            // repeated arguments further down. If CloneDirectory returned null here, the indexer
            // would throw ArgumentNullException and the method would stop with the field holding
            // only the entries written up to that point.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29100)] = 0;
            // Values rise by exactly one per statement. Inserting or removing a line therefore
            // shifts the value of every entry after it, so a new entry either has to accept that
            // later values move or has to go at the end, after 222.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29111)] = 1;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29124)] = 2;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29141)] = 3;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29162)] = 4;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29175)] = 5;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29190)] = 6;
            // This argument breaks the otherwise ascending run of the surrounding arguments, yet
            // it still receives 7. Pairing is decided only by statement position, not by argument
            // size, so sorting these lines by argument would change the values.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29991)] = 7;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29230)] = 8;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29249)] = 9;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29270)] = 10;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29287)] = 11;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29296)] = 12;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29307)] = 13;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29320)] = 14;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29333)] = 15;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29344)] = 16;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29353)] = 17;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29360)] = 18;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29367)] = 19;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29378)] = 20;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29387)] = 21;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29396)] = 22;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29403)] = 23;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29414)] = 24;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29425)] = 25;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29434)] = 26;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29445)] = 27;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29464)] = 28;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29473)] = 29;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29484)] = 30;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29499)] = 31;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29516)] = 32;
            // From here through value 59 the arguments advance in steps of three. Each is still an
            // independent CloneDirectory call, and the values simply continue the running count.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29521)] = 33;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29524)] = 34;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29527)] = 35;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29530)] = 36;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29533)] = 37;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29536)] = 38;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29539)] = 39;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29542)] = 40;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29545)] = 41;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29548)] = 42;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29551)] = 43;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29554)] = 44;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29557)] = 45;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29560)] = 46;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29563)] = 47;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29566)] = 48;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29569)] = 49;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29572)] = 50;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29575)] = 51;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29578)] = 52;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29581)] = 53;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29584)] = 54;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29587)] = 55;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29590)] = 56;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29593)] = 57;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29596)] = 58;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29599)] = 59;
            // The count continues at 60 with no gap after that run ends, so value numbering has no
            // tie to how far apart the arguments are.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29622)] = 60;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29641)] = 61;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29666)] = 62;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29689)] = 63;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30413)] = 64;
            // A second run of arguments three apart starts here and continues through value 91.
            // Again, only statement order decides each value.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29729)] = 65;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29732)] = 66;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29735)] = 67;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29738)] = 68;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29741)] = 69;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29744)] = 70;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29747)] = 71;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29750)] = 72;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29753)] = 73;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29756)] = 74;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29759)] = 75;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29762)] = 76;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29765)] = 77;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29768)] = 78;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29771)] = 79;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29774)] = 80;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29777)] = 81;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29780)] = 82;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29783)] = 83;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29786)] = 84;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29789)] = 85;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29792)] = 86;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29795)] = 87;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29798)] = 88;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29801)] = 89;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29804)] = 90;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29807)] = 91;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29826)] = 92;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29833)] = 93;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29854)] = 94;
            // This is the first of several statements that call CloneDirectory with the same
            // argument, 30225, and it pairs that key with 95. If equal arguments yield equal
            // strings, each later repeat (values 97, 109, 111, 112, 117 and 125) overwrites this
            // same entry. Only the last assignment survives, so a lookup for that key returns 125,
            // never 95.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 95;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(36199)] = 96;
            // Repeat of the 30225 call. If the results are equal, it replaces 95 with 97 instead
            // of adding an entry, so the dictionary's Count ends smaller than the 223 statements
            // written.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 97;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30238)] = 98;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29946)] = 99;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30267)] = 100;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30348)] = 101;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30145)] = 102;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30158)] = 103;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30435)] = 104;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30365)] = 105;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31459)] = 106;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30066)] = 107;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30667)] = 108;
            // Another overwrite of the same key, moving it from 97 to 109. No other statement
            // assigns 95, 97, 109, 111, 112 or 117, so once the later repeats run, none of those
            // values is held by any key in the finished map.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 109;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31572)] = 110;
            // Two consecutive repeats: this one sets 111, and the next immediately replaces it
            // with 112, so 111 exists only between these two statements.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 111;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 112;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29710)] = 113;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29209)] = 114;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30014)] = 115;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30292)] = 116;
            // Still the same key, now set to 117. Moving any of these repeated statements changes
            // which value the entry ends with, because only the last one in execution order
            // counts.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 117;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30132)] = 118;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30600)] = 119;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30456)] = 120;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30820)] = 121;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31924)] = 122;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30093)] = 123;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30745)] = 124;
            // This is the last assignment for the 30225 argument, so if the strings are equal that
            // key finally maps to 125. To change the value the key ends with, edit this statement,
            // not the first one.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30225)] = 125;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(32037)] = 126;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31553)] = 127;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29875)] = 128;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29896)] = 129;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29905)] = 130;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29974)] = 131;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29939)] = 132;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30925)] = 133;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29959)] = 134;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30510)] = 135;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31101)] = 136;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30618)] = 137;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30039)] = 138;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30794)] = 139;
            // The argument 29307 was already used for value 13 near the top, and this later call
            // pairs it with 140. If both calls give the same string, the entry ends at 140 and
            // value 13 no longer appears anywhere in the map.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(29307)] = 140;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31018)] = 141;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30467)] = 142;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30944)] = 143;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30861)] = 144;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30995)] = 145;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31074)] = 146;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30424)] = 147;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30815)] = 148;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30206)] = 149;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30177)] = 150;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30536)] = 151;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30771)] = 152;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30672)] = 153;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30319)] = 154;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30891)] = 155;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30846)] = 156;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30968)] = 157;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30388)] = 158;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31175)] = 159;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31120)] = 160;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31133)] = 161;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31199)] = 162;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31156)] = 163;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31188)] = 164;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30613)] = 165;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31212)] = 166;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31284)] = 167;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31229)] = 168;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31242)] = 169;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31265)] = 170;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31352)] = 171;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31297)] = 172;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31310)] = 173;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31333)] = 174;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30839)] = 175;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31365)] = 176;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31433)] = 177;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31378)] = 178;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31391)] = 179;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31446)] = 180;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31414)] = 181;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31057)] = 182;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30654)] = 183;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31527)] = 184;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31472)] = 185;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31485)] = 186;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31508)] = 187;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31540)] = 188;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30880)] = 189;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30750)] = 190;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31640)] = 191;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31585)] = 192;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31598)] = 193;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31664)] = 194;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31621)] = 195;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31653)] = 196;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30697)] = 197;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31677)] = 198;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31749)] = 199;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31694)] = 200;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31707)] = 201;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31730)] = 202;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31817)] = 203;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31762)] = 204;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31775)] = 205;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31798)] = 206;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31050)] = 207;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31830)] = 208;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31898)] = 209;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31843)] = 210;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31856)] = 211;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31911)] = 212;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31879)] = 213;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30912)] = 214;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30732)] = 215;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31992)] = 216;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31937)] = 217;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31950)] = 218;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(31973)] = 219;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(32005)] = 220;
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(30957)] = 221;
            // Final entry and the highest value, 222; once this statement completes, the table is
            // fully built. A key not written in this method is absent: the dictionary indexer
            // getter throws KeyNotFoundException for it, while TryGetValue returns false and a
            // zero value.
            DialogCollection.cancelInitialized[PaneStack.CloneDirectory(32018)] = 222;
        }
    }
}
