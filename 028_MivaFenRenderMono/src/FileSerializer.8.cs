/*
 * Builds a fixed table that maps strings, each returned by GroupDictionary.PrintGroup for a
 * numeric argument, to integer indices from 0 to 222, and stores it in the shared static field
 * valuesInitialized. FreeAssembly creates a new Dictionary and fills it with one indexer
 * assignment per line, in ascending order of the stored value. Because the indexer replaces an
 * existing entry instead of throwing, a key produced more than once keeps the value from its last
 * assignment. Code that reads valuesInitialized sees this table only after FreeAssembly has run.
 */
namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace valuesInitialized with
        /// a newly filled dictionary. Each call builds the whole table again from scratch. The
        /// string keys come from PrintGroup, so what any key looks like depends entirely on that
        /// method. The int values are fixed by this code, so the same string always ends up with
        /// the same index, unless a later line assigns that string again.
        /// </summary>
        private static void FreeAssembly()
        {
            // The field is pointed at the new empty dictionary before any entry is added, so the
            // old table is dropped at once. Any code still holding a reference to the previous
            // dictionary keeps that object, which this method never touches. No comparer is
            // passed, so keys are matched with the default string equality, which is ordinal and
            // case-sensitive: strings that differ only in case count as separate keys.
            valuesInitialized = new System.Collections.Generic.Dictionary<string, int>();
            // Indexer assignment, not Add, is used on every line, so a repeated key overwrites the
            // earlier value rather than raising an exception. A null key from PrintGroup would
            // still throw ArgumentNullException here and stop the fill, leaving valuesInitialized
            // holding only the entries added before that line. Example: looking up the string
            // returned by PrintGroup(29100) yields 0.
            valuesInitialized[GroupDictionary.PrintGroup(29100)] = 0;
            valuesInitialized[GroupDictionary.PrintGroup(29111)] = 1;
            valuesInitialized[GroupDictionary.PrintGroup(29124)] = 2;
            valuesInitialized[GroupDictionary.PrintGroup(29141)] = 3;
            valuesInitialized[GroupDictionary.PrintGroup(29162)] = 4;
            valuesInitialized[GroupDictionary.PrintGroup(29175)] = 5;
            valuesInitialized[GroupDictionary.PrintGroup(29190)] = 6;
            // Arguments here are not in ascending order; the stored value follows line order, not
            // argument order. For example, the string from PrintGroup(29991) maps to 7, even
            // though that argument is larger than those on the lines around it.
            valuesInitialized[GroupDictionary.PrintGroup(29991)] = 7;
            valuesInitialized[GroupDictionary.PrintGroup(29230)] = 8;
            valuesInitialized[GroupDictionary.PrintGroup(29249)] = 9;
            valuesInitialized[GroupDictionary.PrintGroup(29270)] = 10;
            valuesInitialized[GroupDictionary.PrintGroup(29287)] = 11;
            valuesInitialized[GroupDictionary.PrintGroup(29296)] = 12;
            // This key is assigned again further down with the value 140. If PrintGroup returns
            // the same string for the same argument, this entry with value 13 is overwritten
            // there.
            valuesInitialized[GroupDictionary.PrintGroup(29307)] = 13;
            valuesInitialized[GroupDictionary.PrintGroup(29320)] = 14;
            valuesInitialized[GroupDictionary.PrintGroup(29333)] = 15;
            valuesInitialized[GroupDictionary.PrintGroup(29344)] = 16;
            valuesInitialized[GroupDictionary.PrintGroup(29353)] = 17;
            valuesInitialized[GroupDictionary.PrintGroup(29360)] = 18;
            valuesInitialized[GroupDictionary.PrintGroup(29367)] = 19;
            valuesInitialized[GroupDictionary.PrintGroup(29378)] = 20;
            valuesInitialized[GroupDictionary.PrintGroup(29387)] = 21;
            valuesInitialized[GroupDictionary.PrintGroup(29396)] = 22;
            valuesInitialized[GroupDictionary.PrintGroup(29403)] = 23;
            valuesInitialized[GroupDictionary.PrintGroup(29414)] = 24;
            valuesInitialized[GroupDictionary.PrintGroup(29425)] = 25;
            valuesInitialized[GroupDictionary.PrintGroup(29434)] = 26;
            valuesInitialized[GroupDictionary.PrintGroup(29445)] = 27;
            valuesInitialized[GroupDictionary.PrintGroup(29464)] = 28;
            valuesInitialized[GroupDictionary.PrintGroup(29473)] = 29;
            valuesInitialized[GroupDictionary.PrintGroup(29484)] = 30;
            valuesInitialized[GroupDictionary.PrintGroup(29499)] = 31;
            valuesInitialized[GroupDictionary.PrintGroup(29516)] = 32;
            // From here to value 59, each argument is 3 more than the one before, so the argument
            // equals 29521 + 3 × (value − 33). Example: value 40 gives 29521 + 21 = 29542, which
            // matches the line that stores 40.
            valuesInitialized[GroupDictionary.PrintGroup(29521)] = 33;
            valuesInitialized[GroupDictionary.PrintGroup(29524)] = 34;
            valuesInitialized[GroupDictionary.PrintGroup(29527)] = 35;
            valuesInitialized[GroupDictionary.PrintGroup(29530)] = 36;
            valuesInitialized[GroupDictionary.PrintGroup(29533)] = 37;
            valuesInitialized[GroupDictionary.PrintGroup(29536)] = 38;
            valuesInitialized[GroupDictionary.PrintGroup(29539)] = 39;
            valuesInitialized[GroupDictionary.PrintGroup(29542)] = 40;
            valuesInitialized[GroupDictionary.PrintGroup(29545)] = 41;
            valuesInitialized[GroupDictionary.PrintGroup(29548)] = 42;
            valuesInitialized[GroupDictionary.PrintGroup(29551)] = 43;
            valuesInitialized[GroupDictionary.PrintGroup(29554)] = 44;
            valuesInitialized[GroupDictionary.PrintGroup(29557)] = 45;
            valuesInitialized[GroupDictionary.PrintGroup(29560)] = 46;
            valuesInitialized[GroupDictionary.PrintGroup(29563)] = 47;
            valuesInitialized[GroupDictionary.PrintGroup(29566)] = 48;
            valuesInitialized[GroupDictionary.PrintGroup(29569)] = 49;
            valuesInitialized[GroupDictionary.PrintGroup(29572)] = 50;
            valuesInitialized[GroupDictionary.PrintGroup(29575)] = 51;
            valuesInitialized[GroupDictionary.PrintGroup(29578)] = 52;
            valuesInitialized[GroupDictionary.PrintGroup(29581)] = 53;
            valuesInitialized[GroupDictionary.PrintGroup(29584)] = 54;
            valuesInitialized[GroupDictionary.PrintGroup(29587)] = 55;
            valuesInitialized[GroupDictionary.PrintGroup(29590)] = 56;
            valuesInitialized[GroupDictionary.PrintGroup(29593)] = 57;
            valuesInitialized[GroupDictionary.PrintGroup(29596)] = 58;
            valuesInitialized[GroupDictionary.PrintGroup(29599)] = 59;
            // The regular step of 3 ends here. Arguments from this point on go back to irregular
            // gaps.
            valuesInitialized[GroupDictionary.PrintGroup(29622)] = 60;
            valuesInitialized[GroupDictionary.PrintGroup(29641)] = 61;
            valuesInitialized[GroupDictionary.PrintGroup(29666)] = 62;
            valuesInitialized[GroupDictionary.PrintGroup(29689)] = 63;
            valuesInitialized[GroupDictionary.PrintGroup(30413)] = 64;
            // Another run with a step of 3 starts here and lasts through value 91, where the
            // argument equals 29729 + 3 × (value − 65). Example: value 91 gives 29729 + 78 =
            // 29807, which matches that line.
            valuesInitialized[GroupDictionary.PrintGroup(29729)] = 65;
            valuesInitialized[GroupDictionary.PrintGroup(29732)] = 66;
            valuesInitialized[GroupDictionary.PrintGroup(29735)] = 67;
            valuesInitialized[GroupDictionary.PrintGroup(29738)] = 68;
            valuesInitialized[GroupDictionary.PrintGroup(29741)] = 69;
            valuesInitialized[GroupDictionary.PrintGroup(29744)] = 70;
            valuesInitialized[GroupDictionary.PrintGroup(29747)] = 71;
            valuesInitialized[GroupDictionary.PrintGroup(29750)] = 72;
            valuesInitialized[GroupDictionary.PrintGroup(29753)] = 73;
            valuesInitialized[GroupDictionary.PrintGroup(29756)] = 74;
            valuesInitialized[GroupDictionary.PrintGroup(29759)] = 75;
            valuesInitialized[GroupDictionary.PrintGroup(29762)] = 76;
            valuesInitialized[GroupDictionary.PrintGroup(29765)] = 77;
            valuesInitialized[GroupDictionary.PrintGroup(29768)] = 78;
            valuesInitialized[GroupDictionary.PrintGroup(29771)] = 79;
            valuesInitialized[GroupDictionary.PrintGroup(29774)] = 80;
            valuesInitialized[GroupDictionary.PrintGroup(29777)] = 81;
            valuesInitialized[GroupDictionary.PrintGroup(29780)] = 82;
            valuesInitialized[GroupDictionary.PrintGroup(29783)] = 83;
            valuesInitialized[GroupDictionary.PrintGroup(29786)] = 84;
            valuesInitialized[GroupDictionary.PrintGroup(29789)] = 85;
            valuesInitialized[GroupDictionary.PrintGroup(29792)] = 86;
            valuesInitialized[GroupDictionary.PrintGroup(29795)] = 87;
            valuesInitialized[GroupDictionary.PrintGroup(29798)] = 88;
            valuesInitialized[GroupDictionary.PrintGroup(29801)] = 89;
            valuesInitialized[GroupDictionary.PrintGroup(29804)] = 90;
            valuesInitialized[GroupDictionary.PrintGroup(29807)] = 91;
            valuesInitialized[GroupDictionary.PrintGroup(29826)] = 92;
            valuesInitialized[GroupDictionary.PrintGroup(29833)] = 93;
            valuesInitialized[GroupDictionary.PrintGroup(29854)] = 94;
            // The argument 30225 first appears here with the value 95. The same argument is
            // assigned six more times below, with the values 97, 109, 111, 112, 117 and 125, and
            // only the last of these can remain.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 95;
            valuesInitialized[GroupDictionary.PrintGroup(36199)] = 96;
            // This repeats the argument from the value-95 line. If PrintGroup is deterministic, it
            // overwrites that entry, so 95 is not kept.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 97;
            valuesInitialized[GroupDictionary.PrintGroup(30238)] = 98;
            valuesInitialized[GroupDictionary.PrintGroup(29946)] = 99;
            valuesInitialized[GroupDictionary.PrintGroup(30267)] = 100;
            valuesInitialized[GroupDictionary.PrintGroup(30348)] = 101;
            valuesInitialized[GroupDictionary.PrintGroup(30145)] = 102;
            valuesInitialized[GroupDictionary.PrintGroup(30158)] = 103;
            valuesInitialized[GroupDictionary.PrintGroup(30435)] = 104;
            valuesInitialized[GroupDictionary.PrintGroup(30365)] = 105;
            valuesInitialized[GroupDictionary.PrintGroup(31459)] = 106;
            valuesInitialized[GroupDictionary.PrintGroup(30066)] = 107;
            valuesInitialized[GroupDictionary.PrintGroup(30667)] = 108;
            // This is the third assignment for argument 30225. It replaces the value 97 with 109.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 109;
            valuesInitialized[GroupDictionary.PrintGroup(31572)] = 110;
            // This is the fourth and fifth assignment for argument 30225, on this line and the
            // next. Each one replaces the value before it, so after the next line the entry holds
            // 112.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 111;
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 112;
            valuesInitialized[GroupDictionary.PrintGroup(29710)] = 113;
            valuesInitialized[GroupDictionary.PrintGroup(29209)] = 114;
            valuesInitialized[GroupDictionary.PrintGroup(30014)] = 115;
            valuesInitialized[GroupDictionary.PrintGroup(30292)] = 116;
            // This is the sixth assignment for argument 30225. The entry now holds 117, until the
            // value-125 line.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 117;
            valuesInitialized[GroupDictionary.PrintGroup(30132)] = 118;
            valuesInitialized[GroupDictionary.PrintGroup(30600)] = 119;
            valuesInitialized[GroupDictionary.PrintGroup(30456)] = 120;
            valuesInitialized[GroupDictionary.PrintGroup(30820)] = 121;
            valuesInitialized[GroupDictionary.PrintGroup(31924)] = 122;
            valuesInitialized[GroupDictionary.PrintGroup(30093)] = 123;
            valuesInitialized[GroupDictionary.PrintGroup(30745)] = 124;
            // This is the last assignment for argument 30225, so a lookup of that string returns
            // 125. The earlier values for it (95, 97, 109, 111, 112 and 117) are held by no entry
            // after the method returns, provided PrintGroup gives equal strings for equal
            // arguments.
            valuesInitialized[GroupDictionary.PrintGroup(30225)] = 125;
            valuesInitialized[GroupDictionary.PrintGroup(32037)] = 126;
            valuesInitialized[GroupDictionary.PrintGroup(31553)] = 127;
            valuesInitialized[GroupDictionary.PrintGroup(29875)] = 128;
            valuesInitialized[GroupDictionary.PrintGroup(29896)] = 129;
            valuesInitialized[GroupDictionary.PrintGroup(29905)] = 130;
            valuesInitialized[GroupDictionary.PrintGroup(29974)] = 131;
            valuesInitialized[GroupDictionary.PrintGroup(29939)] = 132;
            valuesInitialized[GroupDictionary.PrintGroup(30925)] = 133;
            valuesInitialized[GroupDictionary.PrintGroup(29959)] = 134;
            valuesInitialized[GroupDictionary.PrintGroup(30510)] = 135;
            valuesInitialized[GroupDictionary.PrintGroup(31101)] = 136;
            valuesInitialized[GroupDictionary.PrintGroup(30618)] = 137;
            valuesInitialized[GroupDictionary.PrintGroup(30039)] = 138;
            valuesInitialized[GroupDictionary.PrintGroup(30794)] = 139;
            // This reuses the argument from the value-13 line, so that key ends with 140. Together
            // with the repeats of 30225, this means the stored values do not form a gap-free range
            // from 0 to 222, and the dictionary can hold fewer than 223 entries. That count is 216
            // if each distinct argument yields a distinct string.
            valuesInitialized[GroupDictionary.PrintGroup(29307)] = 140;
            valuesInitialized[GroupDictionary.PrintGroup(31018)] = 141;
            valuesInitialized[GroupDictionary.PrintGroup(30467)] = 142;
            valuesInitialized[GroupDictionary.PrintGroup(30944)] = 143;
            valuesInitialized[GroupDictionary.PrintGroup(30861)] = 144;
            valuesInitialized[GroupDictionary.PrintGroup(30995)] = 145;
            valuesInitialized[GroupDictionary.PrintGroup(31074)] = 146;
            valuesInitialized[GroupDictionary.PrintGroup(30424)] = 147;
            valuesInitialized[GroupDictionary.PrintGroup(30815)] = 148;
            valuesInitialized[GroupDictionary.PrintGroup(30206)] = 149;
            valuesInitialized[GroupDictionary.PrintGroup(30177)] = 150;
            valuesInitialized[GroupDictionary.PrintGroup(30536)] = 151;
            valuesInitialized[GroupDictionary.PrintGroup(30771)] = 152;
            valuesInitialized[GroupDictionary.PrintGroup(30672)] = 153;
            valuesInitialized[GroupDictionary.PrintGroup(30319)] = 154;
            valuesInitialized[GroupDictionary.PrintGroup(30891)] = 155;
            valuesInitialized[GroupDictionary.PrintGroup(30846)] = 156;
            valuesInitialized[GroupDictionary.PrintGroup(30968)] = 157;
            valuesInitialized[GroupDictionary.PrintGroup(30388)] = 158;
            valuesInitialized[GroupDictionary.PrintGroup(31175)] = 159;
            valuesInitialized[GroupDictionary.PrintGroup(31120)] = 160;
            valuesInitialized[GroupDictionary.PrintGroup(31133)] = 161;
            valuesInitialized[GroupDictionary.PrintGroup(31199)] = 162;
            valuesInitialized[GroupDictionary.PrintGroup(31156)] = 163;
            valuesInitialized[GroupDictionary.PrintGroup(31188)] = 164;
            valuesInitialized[GroupDictionary.PrintGroup(30613)] = 165;
            valuesInitialized[GroupDictionary.PrintGroup(31212)] = 166;
            valuesInitialized[GroupDictionary.PrintGroup(31284)] = 167;
            valuesInitialized[GroupDictionary.PrintGroup(31229)] = 168;
            valuesInitialized[GroupDictionary.PrintGroup(31242)] = 169;
            valuesInitialized[GroupDictionary.PrintGroup(31265)] = 170;
            valuesInitialized[GroupDictionary.PrintGroup(31352)] = 171;
            valuesInitialized[GroupDictionary.PrintGroup(31297)] = 172;
            valuesInitialized[GroupDictionary.PrintGroup(31310)] = 173;
            valuesInitialized[GroupDictionary.PrintGroup(31333)] = 174;
            valuesInitialized[GroupDictionary.PrintGroup(30839)] = 175;
            valuesInitialized[GroupDictionary.PrintGroup(31365)] = 176;
            valuesInitialized[GroupDictionary.PrintGroup(31433)] = 177;
            valuesInitialized[GroupDictionary.PrintGroup(31378)] = 178;
            valuesInitialized[GroupDictionary.PrintGroup(31391)] = 179;
            valuesInitialized[GroupDictionary.PrintGroup(31446)] = 180;
            valuesInitialized[GroupDictionary.PrintGroup(31414)] = 181;
            valuesInitialized[GroupDictionary.PrintGroup(31057)] = 182;
            valuesInitialized[GroupDictionary.PrintGroup(30654)] = 183;
            valuesInitialized[GroupDictionary.PrintGroup(31527)] = 184;
            valuesInitialized[GroupDictionary.PrintGroup(31472)] = 185;
            valuesInitialized[GroupDictionary.PrintGroup(31485)] = 186;
            valuesInitialized[GroupDictionary.PrintGroup(31508)] = 187;
            valuesInitialized[GroupDictionary.PrintGroup(31540)] = 188;
            valuesInitialized[GroupDictionary.PrintGroup(30880)] = 189;
            valuesInitialized[GroupDictionary.PrintGroup(30750)] = 190;
            valuesInitialized[GroupDictionary.PrintGroup(31640)] = 191;
            valuesInitialized[GroupDictionary.PrintGroup(31585)] = 192;
            valuesInitialized[GroupDictionary.PrintGroup(31598)] = 193;
            valuesInitialized[GroupDictionary.PrintGroup(31664)] = 194;
            valuesInitialized[GroupDictionary.PrintGroup(31621)] = 195;
            valuesInitialized[GroupDictionary.PrintGroup(31653)] = 196;
            valuesInitialized[GroupDictionary.PrintGroup(30697)] = 197;
            valuesInitialized[GroupDictionary.PrintGroup(31677)] = 198;
            valuesInitialized[GroupDictionary.PrintGroup(31749)] = 199;
            valuesInitialized[GroupDictionary.PrintGroup(31694)] = 200;
            valuesInitialized[GroupDictionary.PrintGroup(31707)] = 201;
            valuesInitialized[GroupDictionary.PrintGroup(31730)] = 202;
            valuesInitialized[GroupDictionary.PrintGroup(31817)] = 203;
            valuesInitialized[GroupDictionary.PrintGroup(31762)] = 204;
            valuesInitialized[GroupDictionary.PrintGroup(31775)] = 205;
            valuesInitialized[GroupDictionary.PrintGroup(31798)] = 206;
            valuesInitialized[GroupDictionary.PrintGroup(31050)] = 207;
            valuesInitialized[GroupDictionary.PrintGroup(31830)] = 208;
            valuesInitialized[GroupDictionary.PrintGroup(31898)] = 209;
            valuesInitialized[GroupDictionary.PrintGroup(31843)] = 210;
            valuesInitialized[GroupDictionary.PrintGroup(31856)] = 211;
            valuesInitialized[GroupDictionary.PrintGroup(31911)] = 212;
            valuesInitialized[GroupDictionary.PrintGroup(31879)] = 213;
            valuesInitialized[GroupDictionary.PrintGroup(30912)] = 214;
            valuesInitialized[GroupDictionary.PrintGroup(30732)] = 215;
            valuesInitialized[GroupDictionary.PrintGroup(31992)] = 216;
            valuesInitialized[GroupDictionary.PrintGroup(31937)] = 217;
            valuesInitialized[GroupDictionary.PrintGroup(31950)] = 218;
            valuesInitialized[GroupDictionary.PrintGroup(31973)] = 219;
            valuesInitialized[GroupDictionary.PrintGroup(32005)] = 220;
            valuesInitialized[GroupDictionary.PrintGroup(30957)] = 221;
            // This is the highest index written. Once this line runs, the dictionary is complete,
            // and lookups through valuesInitialized return values between 0 and 222 from the set
            // left after the overwrites above.
            valuesInitialized[GroupDictionary.PrintGroup(32018)] = 222;
        }
    }
}
