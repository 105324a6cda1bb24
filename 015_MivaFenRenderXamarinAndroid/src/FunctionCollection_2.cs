/*
 * Builds a shared lookup table that turns strings into small integer codes. ListMenu creates a
 * fresh string-to-int dictionary and fills it with 224 assignments. Each key comes from
 * ConfigSerializer.FormatMethod called with an int argument, and each value is a code from 0 to
 * 223 given in assignment order. The table lives in the static field lastData, so every
 * FunctionCollection instance shares it, and it stays null until ListMenu has run. Callers must
 * run ListMenu before reading lastData, and each later call throws away the old table and installs
 * a new one.
 */
namespace MivaFen.Render.Xamarin.Android {
    using Android.App;


    internal partial class FunctionCollection : MivaFen.Render.Xamarin.Android.XmlFileSerializer {
        
        /// <summary>
        /// Table of string keys to int codes, filled only by ListMenu. As a static reference field
        /// it starts out null, so a lookup such as lastData[key] or lastData.TryGetValue before
        /// ListMenu runs throws NullReferenceException. Dictionary uses its default string
        /// comparer, which is ordinal and case sensitive, so a lookup key must match the
        /// FormatMethod output exactly, character for character. A key that is absent makes the
        /// indexer throw KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> lastData;
        
        /// <summary>
        /// Maps each FormatMethod result to the position of its assignment in the list below: 0 for
        /// the first line and 223 for the last. The body is a fixed sequence with no branches or
        /// loops, so repeated calls build the same table as long as FormatMethod returns the same
        /// strings for the same arguments. Each call costs 224 FormatMethod calls plus the
        /// dictionary writes, and it returns nothing; its only effect is the new table in lastData.
        /// </summary>
        private static void ListMenu() {
            // The new dictionary is stored in the field before any entry is added. Code that reads
            // lastData while ListMenu is still running therefore sees a table holding only the
            // entries assigned so far. Let the call finish before lookups begin.
            FunctionCollection.lastData = new System.Collections.Generic.Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add, so writing a key that is already
            // present replaces its value instead of throwing ArgumentException, and the last write
            // for a key is the one lookups see. If FormatMethod returned null, the setter would
            // throw ArgumentNullException and stop the build partway. lastData would then keep
            // only the entries written before that line.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30788)] = 0;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30799)] = 1;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30812)] = 2;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30829)] = 3;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30850)] = 4;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30863)] = 5;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30878)] = 6;
            // The argument passed to FormatMethod does not decide the stored code. 31673 sits
            // between 30878 and 30918 yet gets 7, only because this is the eighth assignment.
            // Reordering these lines changes the codes that lookups return, so keep each argument
            // beside its current value when editing.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31673)] = 7;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30918)] = 8;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30937)] = 9;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30958)] = 10;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30975)] = 11;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30984)] = 12;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30995)] = 13;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31008)] = 14;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31021)] = 15;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31032)] = 16;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31041)] = 17;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31048)] = 18;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31055)] = 19;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31066)] = 20;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31075)] = 21;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31084)] = 22;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31091)] = 23;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31102)] = 24;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31113)] = 25;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31122)] = 26;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31133)] = 27;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31152)] = 28;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31161)] = 29;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31172)] = 30;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31187)] = 31;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31204)] = 32;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31209)] = 33;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31212)] = 34;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31215)] = 35;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31218)] = 36;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31221)] = 37;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31224)] = 38;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31227)] = 39;
            // Small arguments also appear among the five-digit ones: 166 here yields code 40, and
            // 163 further down yields 54. This shows again that the code follows line order, not
            // the size of the argument.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(166)] = 40;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31230)] = 41;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31233)] = 42;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31236)] = 43;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31239)] = 44;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31242)] = 45;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31245)] = 46;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31248)] = 47;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31251)] = 48;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31254)] = 49;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31257)] = 50;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31260)] = 51;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31263)] = 52;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31266)] = 53;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(163)] = 54;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31269)] = 55;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31272)] = 56;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31275)] = 57;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31278)] = 58;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31281)] = 59;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31304)] = 60;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31323)] = 61;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31348)] = 62;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31371)] = 63;
            // 32095 breaks the rising run of arguments in this stretch but still receives 64 by
            // position alone. Moving it up or down would shift its code, not the codes of its
            // neighbours.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32095)] = 64;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31411)] = 65;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31414)] = 66;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31417)] = 67;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31420)] = 68;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31423)] = 69;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31426)] = 70;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31429)] = 71;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31432)] = 72;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31435)] = 73;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31438)] = 74;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31441)] = 75;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31444)] = 76;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31447)] = 77;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31450)] = 78;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31453)] = 79;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31456)] = 80;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31459)] = 81;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31462)] = 82;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31465)] = 83;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31468)] = 84;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31471)] = 85;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31474)] = 86;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31477)] = 87;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31480)] = 88;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31483)] = 89;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31486)] = 90;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31489)] = 91;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31508)] = 92;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31515)] = 93;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31536)] = 94;
            // From here the arguments stop rising, and some repeat. Argument 31907 is written
            // seven times, with the values 95, 97, 109, 111, 112, 117 and 125. Each write replaces
            // the one before, so after ListMenu the key from 31907 maps to 125, and a lookup on it
            // never returns any of the other six values.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 95;
            // 37881 is the largest argument in the table, yet it only receives 96, its place in
            // the sequence.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(37881)] = 96;
            // Second write for 31907. The value 95 set two lines above is replaced by 97 here, and
            // later lines replace it again.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 97;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31920)] = 98;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31628)] = 99;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31949)] = 100;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32030)] = 101;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31827)] = 102;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31840)] = 103;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32117)] = 104;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32047)] = 105;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33141)] = 106;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31748)] = 107;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32349)] = 108;
            // Third write for 31907, replacing 97 with 109.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 109;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33254)] = 110;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 111;
            // Back-to-back writes for 31907: the 111 set on the line above is replaced at once by
            // 112. A caller that waits for ListMenu to return never observes 111.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 112;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31392)] = 113;
            // 30897 is far below the arguments around it and also far from 30878 near the top. It
            // is a separate argument, so it adds its own key with code 114 and replaces nothing.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30897)] = 114;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31696)] = 115;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31974)] = 116;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 117;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31814)] = 118;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32282)] = 119;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32138)] = 120;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32502)] = 121;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33606)] = 122;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31775)] = 123;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32427)] = 124;
            // Last write for 31907. Once ListMenu has finished, 125 is the code that a lookup on
            // that key returns.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31907)] = 125;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33719)] = 126;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33235)] = 127;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31557)] = 128;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31578)] = 129;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31587)] = 130;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31656)] = 131;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31621)] = 132;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32607)] = 133;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31641)] = 134;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32192)] = 135;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32783)] = 136;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32300)] = 137;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31721)] = 138;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32476)] = 139;
            // Argument 30995 was already given 13 near the top. This write replaces it, so the key
            // ends up mapped to 140, and the code 13 is no longer held by any key.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(30995)] = 140;
            // No argument from here to the end repeats any argument used before. Each code from
            // 141 to 223 therefore stays as the value of its key, provided FormatMethod gives
            // distinct arguments distinct strings.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32700)] = 141;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32149)] = 142;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32626)] = 143;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32543)] = 144;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32677)] = 145;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32756)] = 146;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32106)] = 147;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32497)] = 148;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31888)] = 149;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(31859)] = 150;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32218)] = 151;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32453)] = 152;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32354)] = 153;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32001)] = 154;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32573)] = 155;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32528)] = 156;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32650)] = 157;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32070)] = 158;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32857)] = 159;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32802)] = 160;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32815)] = 161;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32881)] = 162;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32838)] = 163;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32870)] = 164;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32295)] = 165;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32894)] = 166;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32966)] = 167;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32911)] = 168;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32924)] = 169;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32947)] = 170;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33034)] = 171;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32979)] = 172;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32992)] = 173;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33015)] = 174;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32521)] = 175;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33047)] = 176;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33115)] = 177;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33060)] = 178;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33073)] = 179;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33128)] = 180;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33096)] = 181;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32739)] = 182;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32336)] = 183;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33209)] = 184;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33154)] = 185;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33167)] = 186;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33190)] = 187;
            // The codes keep counting up by one per line regardless of the argument. If you insert
            // a new line in the middle, every code below it rises by one, so any stored or
            // compared code values would have to change with it.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33222)] = 188;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32562)] = 189;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32432)] = 190;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33322)] = 191;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33267)] = 192;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33280)] = 193;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33346)] = 194;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33303)] = 195;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33335)] = 196;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32379)] = 197;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33359)] = 198;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33431)] = 199;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33376)] = 200;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33389)] = 201;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33412)] = 202;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33499)] = 203;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33444)] = 204;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33457)] = 205;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33480)] = 206;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32732)] = 207;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33512)] = 208;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33580)] = 209;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33525)] = 210;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33538)] = 211;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33593)] = 212;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33561)] = 213;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32594)] = 214;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32414)] = 215;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33674)] = 216;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33619)] = 217;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33632)] = 218;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33655)] = 219;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33687)] = 220;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32639)] = 221;
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(33700)] = 222;
            // Final assignment, giving 223, the highest code. 31907 is written seven times and
            // 30995 twice, so the finished table holds at most 217 distinct keys if FormatMethod
            // is deterministic. The values 13, 95, 97, 109, 111, 112 and 117 end up held by no key
            // at all. Code that treats the values as a dense range 0 to 223 would find those gaps.
            FunctionCollection.lastData[ConfigSerializer.FormatMethod(32721)] = 223;
        }
    }
}
