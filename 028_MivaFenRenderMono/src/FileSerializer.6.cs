/*
 * Builds a lookup from strings to small integer codes. A static method replaces the
 * categoryInstance field with a new Dictionary<string, int> and fills it with 224 assignments.
 * Each key comes from GroupDictionary.PrintGroup, and the values run from 0 to 223 in the order
 * the lines appear. The method takes no input and returns nothing, so its only effect is on that
 * field. Entries are written through the indexer, so a key that is produced twice keeps the value
 * of its last assignment and raises no error.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen;

    internal partial class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Each call allocates a fresh dictionary and points categoryInstance at it. Anything added
        /// to the previous dictionary is not carried over. Code that kept a reference to the old
        /// dictionary goes on seeing the old contents, not the rebuilt ones. A repeat call replays
        /// the same sequence of assignments in the same order.
        /// </summary>
        private static void NavigateMenuItem()
        
        {
            // The dictionary is built with the default string comparer, so keys match ordinally
            // and case-sensitively. Two strings that differ only in letter case become separate
            // entries. The field gets the empty dictionary first and is filled in place
            // afterwards. The inner pair of braces only groups the assignments; it declares
            // nothing and changes no behaviour.
            categoryInstance = new Dictionary<string, int>();
            {
                // Each line asks PrintGroup for a key and stores the next integer in sequence,
                // starting at 0 here. The indexer setter adds the key when it is absent and
                // overwrites the value when it is present. If PrintGroup returns null, the setter
                // throws ArgumentNullException. That stops the fill partway, leaving
                // categoryInstance holding only the entries written before the failing line.
                categoryInstance[GroupDictionary.PrintGroup(29100)] = 0;
                categoryInstance[GroupDictionary.PrintGroup(29111)] = 1;
                categoryInstance[GroupDictionary.PrintGroup(29124)] = 2;
                categoryInstance[GroupDictionary.PrintGroup(29141)] = 3;
                categoryInstance[GroupDictionary.PrintGroup(29162)] = 4;
                categoryInstance[GroupDictionary.PrintGroup(29175)] = 5;
                categoryInstance[GroupDictionary.PrintGroup(29190)] = 6;
                // Values follow line order, not the size of the PrintGroup argument. Here 29991
                // sits between 29190 and 29230 and still receives 7. Moving, inserting or removing
                // a line renumbers every entry after it, which changes the integers that later
                // lookups return.
                categoryInstance[GroupDictionary.PrintGroup(29991)] = 7;
                categoryInstance[GroupDictionary.PrintGroup(29230)] = 8;
                categoryInstance[GroupDictionary.PrintGroup(29249)] = 9;
                categoryInstance[GroupDictionary.PrintGroup(29270)] = 10;
                categoryInstance[GroupDictionary.PrintGroup(29287)] = 11;
                categoryInstance[GroupDictionary.PrintGroup(29296)] = 12;
                // The argument 29307 appears again further down, paired with 140. If PrintGroup
                // yields the same string for the same argument, that later write replaces this 13.
                // A lookup of the key then returns 140, and no entry ends up mapped to 13.
                categoryInstance[GroupDictionary.PrintGroup(29307)] = 13;
                categoryInstance[GroupDictionary.PrintGroup(29320)] = 14;
                categoryInstance[GroupDictionary.PrintGroup(29333)] = 15;
                categoryInstance[GroupDictionary.PrintGroup(29344)] = 16;
                categoryInstance[GroupDictionary.PrintGroup(29353)] = 17;
                categoryInstance[GroupDictionary.PrintGroup(29360)] = 18;
                categoryInstance[GroupDictionary.PrintGroup(29367)] = 19;
                categoryInstance[GroupDictionary.PrintGroup(29378)] = 20;
                categoryInstance[GroupDictionary.PrintGroup(29387)] = 21;
                categoryInstance[GroupDictionary.PrintGroup(29396)] = 22;
                categoryInstance[GroupDictionary.PrintGroup(29403)] = 23;
                categoryInstance[GroupDictionary.PrintGroup(29414)] = 24;
                categoryInstance[GroupDictionary.PrintGroup(29425)] = 25;
                categoryInstance[GroupDictionary.PrintGroup(29434)] = 26;
                categoryInstance[GroupDictionary.PrintGroup(29445)] = 27;
                categoryInstance[GroupDictionary.PrintGroup(29464)] = 28;
                categoryInstance[GroupDictionary.PrintGroup(29473)] = 29;
                categoryInstance[GroupDictionary.PrintGroup(29484)] = 30;
                categoryInstance[GroupDictionary.PrintGroup(29499)] = 31;
                categoryInstance[GroupDictionary.PrintGroup(29516)] = 32;
                // From here through value 59, the arguments rise by three per line (29521, 29524,
                // and so on up to 29599) while the values rise by one. For example, 29530 gets 36
                // and 29599 gets 59. The run breaks at value 60, where the argument jumps to
                // 29622.
                categoryInstance[GroupDictionary.PrintGroup(29521)] = 33;
                categoryInstance[GroupDictionary.PrintGroup(29524)] = 34;
                categoryInstance[GroupDictionary.PrintGroup(29527)] = 35;
                categoryInstance[GroupDictionary.PrintGroup(29530)] = 36;
                categoryInstance[GroupDictionary.PrintGroup(29533)] = 37;
                categoryInstance[GroupDictionary.PrintGroup(29536)] = 38;
                categoryInstance[GroupDictionary.PrintGroup(29539)] = 39;
                categoryInstance[GroupDictionary.PrintGroup(29542)] = 40;
                categoryInstance[GroupDictionary.PrintGroup(29545)] = 41;
                categoryInstance[GroupDictionary.PrintGroup(29548)] = 42;
                categoryInstance[GroupDictionary.PrintGroup(29551)] = 43;
                categoryInstance[GroupDictionary.PrintGroup(29554)] = 44;
                categoryInstance[GroupDictionary.PrintGroup(29557)] = 45;
                categoryInstance[GroupDictionary.PrintGroup(29560)] = 46;
                categoryInstance[GroupDictionary.PrintGroup(29563)] = 47;
                categoryInstance[GroupDictionary.PrintGroup(29566)] = 48;
                categoryInstance[GroupDictionary.PrintGroup(29569)] = 49;
                categoryInstance[GroupDictionary.PrintGroup(29572)] = 50;
                categoryInstance[GroupDictionary.PrintGroup(29575)] = 51;
                categoryInstance[GroupDictionary.PrintGroup(29578)] = 52;
                categoryInstance[GroupDictionary.PrintGroup(29581)] = 53;
                categoryInstance[GroupDictionary.PrintGroup(29584)] = 54;
                categoryInstance[GroupDictionary.PrintGroup(29587)] = 55;
                categoryInstance[GroupDictionary.PrintGroup(29590)] = 56;
                categoryInstance[GroupDictionary.PrintGroup(29593)] = 57;
                categoryInstance[GroupDictionary.PrintGroup(29596)] = 58;
                categoryInstance[GroupDictionary.PrintGroup(29599)] = 59;
                categoryInstance[GroupDictionary.PrintGroup(29622)] = 60;
                categoryInstance[GroupDictionary.PrintGroup(29641)] = 61;
                categoryInstance[GroupDictionary.PrintGroup(29666)] = 62;
                categoryInstance[GroupDictionary.PrintGroup(29689)] = 63;
                // This line interrupts the ascending arguments with 30413, which gets 64. The next
                // line resumes the step-of-three run at 29729.
                categoryInstance[GroupDictionary.PrintGroup(30413)] = 64;
                // Arguments step by three again, from 29729 (value 65) to 29807 (value 91). A key
                // is therefore 29729 + 3 × (value − 65) throughout this stretch. For example,
                // value 80 pairs with 29774.
                categoryInstance[GroupDictionary.PrintGroup(29729)] = 65;
                categoryInstance[GroupDictionary.PrintGroup(29732)] = 66;
                categoryInstance[GroupDictionary.PrintGroup(29735)] = 67;
                categoryInstance[GroupDictionary.PrintGroup(29738)] = 68;
                categoryInstance[GroupDictionary.PrintGroup(29741)] = 69;
                categoryInstance[GroupDictionary.PrintGroup(29744)] = 70;
                categoryInstance[GroupDictionary.PrintGroup(29747)] = 71;
                categoryInstance[GroupDictionary.PrintGroup(29750)] = 72;
                categoryInstance[GroupDictionary.PrintGroup(29753)] = 73;
                categoryInstance[GroupDictionary.PrintGroup(29756)] = 74;
                categoryInstance[GroupDictionary.PrintGroup(29759)] = 75;
                categoryInstance[GroupDictionary.PrintGroup(29762)] = 76;
                categoryInstance[GroupDictionary.PrintGroup(29765)] = 77;
                categoryInstance[GroupDictionary.PrintGroup(29768)] = 78;
                categoryInstance[GroupDictionary.PrintGroup(29771)] = 79;
                categoryInstance[GroupDictionary.PrintGroup(29774)] = 80;
                categoryInstance[GroupDictionary.PrintGroup(29777)] = 81;
                categoryInstance[GroupDictionary.PrintGroup(29780)] = 82;
                categoryInstance[GroupDictionary.PrintGroup(29783)] = 83;
                categoryInstance[GroupDictionary.PrintGroup(29786)] = 84;
                categoryInstance[GroupDictionary.PrintGroup(29789)] = 85;
                categoryInstance[GroupDictionary.PrintGroup(29792)] = 86;
                categoryInstance[GroupDictionary.PrintGroup(29795)] = 87;
                categoryInstance[GroupDictionary.PrintGroup(29798)] = 88;
                categoryInstance[GroupDictionary.PrintGroup(29801)] = 89;
                categoryInstance[GroupDictionary.PrintGroup(29804)] = 90;
                categoryInstance[GroupDictionary.PrintGroup(29807)] = 91;
                categoryInstance[GroupDictionary.PrintGroup(29826)] = 92;
                categoryInstance[GroupDictionary.PrintGroup(29833)] = 93;
                categoryInstance[GroupDictionary.PrintGroup(29854)] = 94;
                // This is the first of seven writes with argument 30225; the others carry 97, 109,
                // 111, 112, 117 and 125. With a deterministic PrintGroup, each write replaces the
                // previous one. Once the method finishes, the key holds 125, and lookups never
                // return 95, 97, 109, 111, 112 or 117 through it.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 95;
                categoryInstance[GroupDictionary.PrintGroup(36199)] = 96;
                // This overwrites the 95 stored two lines earlier. The dictionary's Count does not
                // grow here, because the key is already present. Only the value changes, from 95
                // to 97.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 97;
                categoryInstance[GroupDictionary.PrintGroup(30238)] = 98;
                categoryInstance[GroupDictionary.PrintGroup(29946)] = 99;
                categoryInstance[GroupDictionary.PrintGroup(30267)] = 100;
                categoryInstance[GroupDictionary.PrintGroup(30348)] = 101;
                categoryInstance[GroupDictionary.PrintGroup(30145)] = 102;
                categoryInstance[GroupDictionary.PrintGroup(30158)] = 103;
                categoryInstance[GroupDictionary.PrintGroup(30435)] = 104;
                categoryInstance[GroupDictionary.PrintGroup(30365)] = 105;
                categoryInstance[GroupDictionary.PrintGroup(31459)] = 106;
                categoryInstance[GroupDictionary.PrintGroup(30066)] = 107;
                categoryInstance[GroupDictionary.PrintGroup(30667)] = 108;
                // The argument 30225 is written a third time. The value 97 set above is replaced
                // by 109, and Count stays as it was.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 109;
                categoryInstance[GroupDictionary.PrintGroup(31572)] = 110;
                // The fourth and fifth writes for 30225 come back to back, here and on the next
                // line. The stored value passes from 109 to 111 and then to 112. Neither line adds
                // an entry.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 111;
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 112;
                categoryInstance[GroupDictionary.PrintGroup(29710)] = 113;
                categoryInstance[GroupDictionary.PrintGroup(29209)] = 114;
                categoryInstance[GroupDictionary.PrintGroup(30014)] = 115;
                categoryInstance[GroupDictionary.PrintGroup(30292)] = 116;
                // The sixth write for 30225 replaces 112 with 117. The intervening lines with
                // other arguments do not affect this key.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 117;
                categoryInstance[GroupDictionary.PrintGroup(30132)] = 118;
                categoryInstance[GroupDictionary.PrintGroup(30600)] = 119;
                categoryInstance[GroupDictionary.PrintGroup(30456)] = 120;
                categoryInstance[GroupDictionary.PrintGroup(30820)] = 121;
                categoryInstance[GroupDictionary.PrintGroup(31924)] = 122;
                categoryInstance[GroupDictionary.PrintGroup(30093)] = 123;
                categoryInstance[GroupDictionary.PrintGroup(30745)] = 124;
                // This is the last write for 30225, so 125 is the value that key keeps once the
                // method returns. Any later edit that adds another 30225 line below would change
                // it again.
                categoryInstance[GroupDictionary.PrintGroup(30225)] = 125;
                categoryInstance[GroupDictionary.PrintGroup(32037)] = 126;
                categoryInstance[GroupDictionary.PrintGroup(31553)] = 127;
                categoryInstance[GroupDictionary.PrintGroup(29875)] = 128;
                categoryInstance[GroupDictionary.PrintGroup(29896)] = 129;
                categoryInstance[GroupDictionary.PrintGroup(29905)] = 130;
                categoryInstance[GroupDictionary.PrintGroup(29974)] = 131;
                categoryInstance[GroupDictionary.PrintGroup(29939)] = 132;
                categoryInstance[GroupDictionary.PrintGroup(30925)] = 133;
                categoryInstance[GroupDictionary.PrintGroup(29959)] = 134;
                categoryInstance[GroupDictionary.PrintGroup(30510)] = 135;
                categoryInstance[GroupDictionary.PrintGroup(31101)] = 136;
                categoryInstance[GroupDictionary.PrintGroup(30618)] = 137;
                categoryInstance[GroupDictionary.PrintGroup(30039)] = 138;
                categoryInstance[GroupDictionary.PrintGroup(30794)] = 139;
                // This is the second use of 29307, which replaces the 13 stored near the top of
                // the method with 140. Because the key already exists, Count does not change here.
                categoryInstance[GroupDictionary.PrintGroup(29307)] = 140;
                categoryInstance[GroupDictionary.PrintGroup(31018)] = 141;
                categoryInstance[GroupDictionary.PrintGroup(30467)] = 142;
                categoryInstance[GroupDictionary.PrintGroup(30944)] = 143;
                categoryInstance[GroupDictionary.PrintGroup(30861)] = 144;
                categoryInstance[GroupDictionary.PrintGroup(30995)] = 145;
                categoryInstance[GroupDictionary.PrintGroup(31074)] = 146;
                categoryInstance[GroupDictionary.PrintGroup(30424)] = 147;
                categoryInstance[GroupDictionary.PrintGroup(30815)] = 148;
                categoryInstance[GroupDictionary.PrintGroup(30206)] = 149;
                categoryInstance[GroupDictionary.PrintGroup(30177)] = 150;
                categoryInstance[GroupDictionary.PrintGroup(30536)] = 151;
                categoryInstance[GroupDictionary.PrintGroup(30771)] = 152;
                categoryInstance[GroupDictionary.PrintGroup(30672)] = 153;
                categoryInstance[GroupDictionary.PrintGroup(30319)] = 154;
                categoryInstance[GroupDictionary.PrintGroup(30891)] = 155;
                categoryInstance[GroupDictionary.PrintGroup(30846)] = 156;
                categoryInstance[GroupDictionary.PrintGroup(30968)] = 157;
                categoryInstance[GroupDictionary.PrintGroup(30388)] = 158;
                categoryInstance[GroupDictionary.PrintGroup(31175)] = 159;
                categoryInstance[GroupDictionary.PrintGroup(31120)] = 160;
                categoryInstance[GroupDictionary.PrintGroup(31133)] = 161;
                categoryInstance[GroupDictionary.PrintGroup(31199)] = 162;
                categoryInstance[GroupDictionary.PrintGroup(31156)] = 163;
                categoryInstance[GroupDictionary.PrintGroup(31188)] = 164;
                categoryInstance[GroupDictionary.PrintGroup(30613)] = 165;
                categoryInstance[GroupDictionary.PrintGroup(31212)] = 166;
                categoryInstance[GroupDictionary.PrintGroup(31284)] = 167;
                categoryInstance[GroupDictionary.PrintGroup(31229)] = 168;
                categoryInstance[GroupDictionary.PrintGroup(31242)] = 169;
                categoryInstance[GroupDictionary.PrintGroup(31265)] = 170;
                categoryInstance[GroupDictionary.PrintGroup(31352)] = 171;
                categoryInstance[GroupDictionary.PrintGroup(31297)] = 172;
                categoryInstance[GroupDictionary.PrintGroup(31310)] = 173;
                categoryInstance[GroupDictionary.PrintGroup(31333)] = 174;
                categoryInstance[GroupDictionary.PrintGroup(30839)] = 175;
                categoryInstance[GroupDictionary.PrintGroup(31365)] = 176;
                categoryInstance[GroupDictionary.PrintGroup(31433)] = 177;
                categoryInstance[GroupDictionary.PrintGroup(31378)] = 178;
                categoryInstance[GroupDictionary.PrintGroup(31391)] = 179;
                categoryInstance[GroupDictionary.PrintGroup(31446)] = 180;
                categoryInstance[GroupDictionary.PrintGroup(31414)] = 181;
                categoryInstance[GroupDictionary.PrintGroup(31057)] = 182;
                categoryInstance[GroupDictionary.PrintGroup(30654)] = 183;
                categoryInstance[GroupDictionary.PrintGroup(31527)] = 184;
                categoryInstance[GroupDictionary.PrintGroup(31472)] = 185;
                categoryInstance[GroupDictionary.PrintGroup(31485)] = 186;
                categoryInstance[GroupDictionary.PrintGroup(31508)] = 187;
                categoryInstance[GroupDictionary.PrintGroup(31540)] = 188;
                categoryInstance[GroupDictionary.PrintGroup(30880)] = 189;
                categoryInstance[GroupDictionary.PrintGroup(30750)] = 190;
                categoryInstance[GroupDictionary.PrintGroup(31640)] = 191;
                categoryInstance[GroupDictionary.PrintGroup(31585)] = 192;
                categoryInstance[GroupDictionary.PrintGroup(31598)] = 193;
                categoryInstance[GroupDictionary.PrintGroup(31664)] = 194;
                categoryInstance[GroupDictionary.PrintGroup(31621)] = 195;
                categoryInstance[GroupDictionary.PrintGroup(31653)] = 196;
                categoryInstance[GroupDictionary.PrintGroup(30697)] = 197;
                categoryInstance[GroupDictionary.PrintGroup(31677)] = 198;
                categoryInstance[GroupDictionary.PrintGroup(31749)] = 199;
                categoryInstance[GroupDictionary.PrintGroup(31694)] = 200;
                categoryInstance[GroupDictionary.PrintGroup(31707)] = 201;
                categoryInstance[GroupDictionary.PrintGroup(31730)] = 202;
                categoryInstance[GroupDictionary.PrintGroup(31817)] = 203;
                categoryInstance[GroupDictionary.PrintGroup(31762)] = 204;
                categoryInstance[GroupDictionary.PrintGroup(31775)] = 205;
                categoryInstance[GroupDictionary.PrintGroup(31798)] = 206;
                categoryInstance[GroupDictionary.PrintGroup(31050)] = 207;
                categoryInstance[GroupDictionary.PrintGroup(31830)] = 208;
                categoryInstance[GroupDictionary.PrintGroup(31898)] = 209;
                categoryInstance[GroupDictionary.PrintGroup(31843)] = 210;
                categoryInstance[GroupDictionary.PrintGroup(31856)] = 211;
                categoryInstance[GroupDictionary.PrintGroup(31911)] = 212;
                categoryInstance[GroupDictionary.PrintGroup(31879)] = 213;
                categoryInstance[GroupDictionary.PrintGroup(30912)] = 214;
                categoryInstance[GroupDictionary.PrintGroup(30732)] = 215;
                categoryInstance[GroupDictionary.PrintGroup(31992)] = 216;
                categoryInstance[GroupDictionary.PrintGroup(31937)] = 217;
                categoryInstance[GroupDictionary.PrintGroup(31950)] = 218;
                categoryInstance[GroupDictionary.PrintGroup(31973)] = 219;
                categoryInstance[GroupDictionary.PrintGroup(32005)] = 220;
                categoryInstance[GroupDictionary.PrintGroup(30957)] = 221;
                categoryInstance[GroupDictionary.PrintGroup(32018)] = 222;
                // This final assignment stores 223. Counting the repeated arguments (six extra
                // writes for 30225 and one for 29307), the map ends with at most 217 entries,
                // although 224 values were assigned. It ends with fewer if PrintGroup returns
                // equal strings for different arguments. Count is therefore not one more than the
                // largest value, 223, and the values stored do not form a gap-free range.
                categoryInstance[GroupDictionary.PrintGroup(31039)] = 223;
            }
        }
    }
}
