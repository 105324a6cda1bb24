/*
 * Builds a lookup from strings to consecutive integer codes 0 through 222 and stores it in the
 * shared static field managerID. ToggleLine swaps the field's old dictionary for a new empty one,
 * then fills it with one indexer assignment per code. Each key is the string that
 * ConfigSerializer.FormatMethod returns for a numeric argument. A key that comes out more than
 * once keeps only the last code written to it, so the map can end up with fewer entries than the
 * 223 assignments. Any code that reads managerID needs ToggleLine to have run to the end first,
 * because the field is set before it is filled.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class FunctionCollection : XmlFileSerializer
    {
        /// <summary>
        /// Takes nothing, returns nothing and changes only managerID. Each run builds the whole map
        /// again from empty rather than adding to the existing one. Calling it twice therefore
        /// gives the same map as calling it once, as long as FormatMethod returns the same strings
        /// each time.
        /// </summary>
        private static void ToggleLine()
        {
            // No comparer is passed, so keys match by ordinal, case-sensitive string equality: a
            // string that differs from a key only in letter case finds no entry. The field points
            // at this empty dictionary before any entry is added. A lookup made while the method
            // is still running can miss keys set further down. If a FormatMethod call throws
            // partway through, managerID is left holding only the entries added before that call.
            managerID = new Dictionary<string, int>();
            // Codes start at 0 here and go up by one per line, ending at 222 on the last line, so
            // each code equals the line's position in this list. Inserting a line in the middle
            // means renumbering every later value to keep the codes contiguous.
            managerID[ConfigSerializer.FormatMethod(30788)] = 0; 
            managerID[ConfigSerializer.FormatMethod(30799)] = 1; 
            managerID[ConfigSerializer.FormatMethod(30812)] = 2; 
            managerID[ConfigSerializer.FormatMethod(30829)] = 3; 
            managerID[ConfigSerializer.FormatMethod(30850)] = 4; 
            managerID[ConfigSerializer.FormatMethod(30863)] = 5; 
            managerID[ConfigSerializer.FormatMethod(30878)] = 6; 
            managerID[ConfigSerializer.FormatMethod(31673)] = 7; 
            managerID[ConfigSerializer.FormatMethod(30918)] = 8; 
            managerID[ConfigSerializer.FormatMethod(30937)] = 9; 
            managerID[ConfigSerializer.FormatMethod(30958)] = 10; 
            managerID[ConfigSerializer.FormatMethod(30975)] = 11; 
            managerID[ConfigSerializer.FormatMethod(30984)] = 12; 
            // Argument 30995 is passed again further down with code 140. If both calls return the
            // same string, the later assignment replaces this one and the key ends up mapped to
            // 140, not 13.
            managerID[ConfigSerializer.FormatMethod(30995)] = 13; 
            managerID[ConfigSerializer.FormatMethod(31008)] = 14; 
            managerID[ConfigSerializer.FormatMethod(31021)] = 15; 
            managerID[ConfigSerializer.FormatMethod(31032)] = 16; 
            managerID[ConfigSerializer.FormatMethod(31041)] = 17; 
            managerID[ConfigSerializer.FormatMethod(31048)] = 18; 
            managerID[ConfigSerializer.FormatMethod(31055)] = 19; 
            managerID[ConfigSerializer.FormatMethod(31066)] = 20; 
            managerID[ConfigSerializer.FormatMethod(31075)] = 21; 
            managerID[ConfigSerializer.FormatMethod(31084)] = 22; 
            managerID[ConfigSerializer.FormatMethod(31091)] = 23; 
            managerID[ConfigSerializer.FormatMethod(31102)] = 24; 
            managerID[ConfigSerializer.FormatMethod(31113)] = 25; 
            managerID[ConfigSerializer.FormatMethod(31122)] = 26; 
            managerID[ConfigSerializer.FormatMethod(31133)] = 27; 
            managerID[ConfigSerializer.FormatMethod(31152)] = 28; 
            managerID[ConfigSerializer.FormatMethod(31161)] = 29; 
            managerID[ConfigSerializer.FormatMethod(31172)] = 30; 
            managerID[ConfigSerializer.FormatMethod(31187)] = 31; 
            managerID[ConfigSerializer.FormatMethod(31204)] = 32; 
            managerID[ConfigSerializer.FormatMethod(31209)] = 33; 
            managerID[ConfigSerializer.FormatMethod(31212)] = 34; 
            managerID[ConfigSerializer.FormatMethod(31215)] = 35; 
            managerID[ConfigSerializer.FormatMethod(31218)] = 36; 
            managerID[ConfigSerializer.FormatMethod(31221)] = 37; 
            managerID[ConfigSerializer.FormatMethod(31224)] = 38; 
            managerID[ConfigSerializer.FormatMethod(31227)] = 39; 
            // This argument is much smaller than its neighbours, but it is handled like every
            // other entry and its code, 40, comes from its position alone.
            managerID[ConfigSerializer.FormatMethod(166)] = 40; 
            managerID[ConfigSerializer.FormatMethod(31230)] = 41; 
            managerID[ConfigSerializer.FormatMethod(31233)] = 42; 
            managerID[ConfigSerializer.FormatMethod(31236)] = 43; 
            managerID[ConfigSerializer.FormatMethod(31239)] = 44; 
            managerID[ConfigSerializer.FormatMethod(31242)] = 45; 
            managerID[ConfigSerializer.FormatMethod(31245)] = 46; 
            managerID[ConfigSerializer.FormatMethod(31248)] = 47; 
            managerID[ConfigSerializer.FormatMethod(31251)] = 48; 
            managerID[ConfigSerializer.FormatMethod(31254)] = 49; 
            managerID[ConfigSerializer.FormatMethod(31257)] = 50; 
            managerID[ConfigSerializer.FormatMethod(31260)] = 51; 
            managerID[ConfigSerializer.FormatMethod(31263)] = 52; 
            managerID[ConfigSerializer.FormatMethod(31266)] = 53; 
            // Like the earlier small argument, this one gets its code, 54, purely from where it
            // sits in the sequence.
            managerID[ConfigSerializer.FormatMethod(163)] = 54; 
            managerID[ConfigSerializer.FormatMethod(31269)] = 55; 
            managerID[ConfigSerializer.FormatMethod(31272)] = 56; 
            managerID[ConfigSerializer.FormatMethod(31275)] = 57; 
            managerID[ConfigSerializer.FormatMethod(31278)] = 58; 
            managerID[ConfigSerializer.FormatMethod(31281)] = 59; 
            managerID[ConfigSerializer.FormatMethod(31304)] = 60; 
            managerID[ConfigSerializer.FormatMethod(31323)] = 61; 
            managerID[ConfigSerializer.FormatMethod(31348)] = 62; 
            managerID[ConfigSerializer.FormatMethod(31371)] = 63; 
            // The arguments mostly rise from line to line but not always, as here. Each key's
            // number is set by the code on the right, not by the order of the arguments.
            managerID[ConfigSerializer.FormatMethod(32095)] = 64; 
            managerID[ConfigSerializer.FormatMethod(31411)] = 65; 
            managerID[ConfigSerializer.FormatMethod(31414)] = 66; 
            managerID[ConfigSerializer.FormatMethod(31417)] = 67; 
            managerID[ConfigSerializer.FormatMethod(31420)] = 68; 
            managerID[ConfigSerializer.FormatMethod(31423)] = 69; 
            managerID[ConfigSerializer.FormatMethod(31426)] = 70; 
            managerID[ConfigSerializer.FormatMethod(31429)] = 71; 
            managerID[ConfigSerializer.FormatMethod(31432)] = 72; 
            managerID[ConfigSerializer.FormatMethod(31435)] = 73; 
            managerID[ConfigSerializer.FormatMethod(31438)] = 74; 
            managerID[ConfigSerializer.FormatMethod(31441)] = 75; 
            managerID[ConfigSerializer.FormatMethod(31444)] = 76; 
            managerID[ConfigSerializer.FormatMethod(31447)] = 77; 
            managerID[ConfigSerializer.FormatMethod(31450)] = 78; 
            managerID[ConfigSerializer.FormatMethod(31453)] = 79; 
            managerID[ConfigSerializer.FormatMethod(31456)] = 80; 
            managerID[ConfigSerializer.FormatMethod(31459)] = 81; 
            managerID[ConfigSerializer.FormatMethod(31462)] = 82; 
            managerID[ConfigSerializer.FormatMethod(31465)] = 83; 
            managerID[ConfigSerializer.FormatMethod(31468)] = 84; 
            managerID[ConfigSerializer.FormatMethod(31471)] = 85; 
            managerID[ConfigSerializer.FormatMethod(31474)] = 86; 
            managerID[ConfigSerializer.FormatMethod(31477)] = 87; 
            managerID[ConfigSerializer.FormatMethod(31480)] = 88; 
            managerID[ConfigSerializer.FormatMethod(31483)] = 89; 
            managerID[ConfigSerializer.FormatMethod(31486)] = 90; 
            managerID[ConfigSerializer.FormatMethod(31489)] = 91; 
            managerID[ConfigSerializer.FormatMethod(31508)] = 92; 
            managerID[ConfigSerializer.FormatMethod(31515)] = 93; 
            managerID[ConfigSerializer.FormatMethod(31536)] = 94;
            // Argument 31907 is used for codes 95, 97, 109, 111, 112, 117 and 125. Writing through
            // the indexer overwrites an existing key instead of throwing as Add would. If these
            // calls return equal strings, the key holds 125 when the method ends, and none of the
            // earlier codes listed for it remain in the map.
            managerID[ConfigSerializer.FormatMethod(31907)] = 95;
            // From here on, the arguments no longer follow the mostly rising order of the earlier
            // lines. The codes on the right still go up by exactly one per line.
            managerID[ConfigSerializer.FormatMethod(37881)] = 96;
            // Second use of 31907. Tracing with equal strings, the key's value after this line is
            // 97, replacing the 95 set two lines above.
            managerID[ConfigSerializer.FormatMethod(31907)] = 97;
            managerID[ConfigSerializer.FormatMethod(31920)] = 98;
            managerID[ConfigSerializer.FormatMethod(31628)] = 99;
            managerID[ConfigSerializer.FormatMethod(31949)] = 100;
            managerID[ConfigSerializer.FormatMethod(32030)] = 101;
            managerID[ConfigSerializer.FormatMethod(31827)] = 102;
            managerID[ConfigSerializer.FormatMethod(31840)] = 103;
            managerID[ConfigSerializer.FormatMethod(32117)] = 104;
            managerID[ConfigSerializer.FormatMethod(32047)] = 105;
            managerID[ConfigSerializer.FormatMethod(33141)] = 106;
            managerID[ConfigSerializer.FormatMethod(31748)] = 107;
            managerID[ConfigSerializer.FormatMethod(32349)] = 108;
            // Third use of 31907. Under equal strings the key now holds 109, and the codes 95 and
            // 97 written for it before are gone.
            managerID[ConfigSerializer.FormatMethod(31907)] = 109;
            managerID[ConfigSerializer.FormatMethod(33254)] = 110;
            managerID[ConfigSerializer.FormatMethod(31907)] = 111;
            // Fifth use of 31907, directly after the fourth. Under equal strings the value 111
            // from the line above lasts only until this line sets 112.
            managerID[ConfigSerializer.FormatMethod(31907)] = 112;
            managerID[ConfigSerializer.FormatMethod(31392)] = 113;
            managerID[ConfigSerializer.FormatMethod(30897)] = 114;
            managerID[ConfigSerializer.FormatMethod(31696)] = 115;
            managerID[ConfigSerializer.FormatMethod(31974)] = 116;
            managerID[ConfigSerializer.FormatMethod(31907)] = 117;
            managerID[ConfigSerializer.FormatMethod(31814)] = 118;
            managerID[ConfigSerializer.FormatMethod(32282)] = 119;
            managerID[ConfigSerializer.FormatMethod(32138)] = 120;
            managerID[ConfigSerializer.FormatMethod(32502)] = 121;
            managerID[ConfigSerializer.FormatMethod(33606)] = 122;
            managerID[ConfigSerializer.FormatMethod(31775)] = 123;
            managerID[ConfigSerializer.FormatMethod(32427)] = 124;
            // Last assignment for argument 31907. If all its calls produce one key, 125 is the
            // value that key keeps once the method returns.
            managerID[ConfigSerializer.FormatMethod(31907)] = 125;
            managerID[ConfigSerializer.FormatMethod(33719)] = 126;
            managerID[ConfigSerializer.FormatMethod(33235)] = 127;
            managerID[ConfigSerializer.FormatMethod(31557)] = 128;
            managerID[ConfigSerializer.FormatMethod(31578)] = 129;
            managerID[ConfigSerializer.FormatMethod(31587)] = 130;
            managerID[ConfigSerializer.FormatMethod(31656)] = 131;
            managerID[ConfigSerializer.FormatMethod(31621)] = 132;
            managerID[ConfigSerializer.FormatMethod(32607)] = 133;
            managerID[ConfigSerializer.FormatMethod(31641)] = 134;
            managerID[ConfigSerializer.FormatMethod(32192)] = 135;
            managerID[ConfigSerializer.FormatMethod(32783)] = 136;
            managerID[ConfigSerializer.FormatMethod(32300)] = 137;
            managerID[ConfigSerializer.FormatMethod(31721)] = 138;
            managerID[ConfigSerializer.FormatMethod(32476)] = 139;
            // Second use of argument 30995. With equal strings this overwrites the code 13 set
            // near the top, leaving that key mapped to 140.
            managerID[ConfigSerializer.FormatMethod(30995)] = 140;
            managerID[ConfigSerializer.FormatMethod(32700)] = 141;
            managerID[ConfigSerializer.FormatMethod(32149)] = 142;
            managerID[ConfigSerializer.FormatMethod(32626)] = 143;
            managerID[ConfigSerializer.FormatMethod(32543)] = 144;
            managerID[ConfigSerializer.FormatMethod(32677)] = 145;
            managerID[ConfigSerializer.FormatMethod(32756)] = 146;
            managerID[ConfigSerializer.FormatMethod(32106)] = 147;
            managerID[ConfigSerializer.FormatMethod(32497)] = 148;
            managerID[ConfigSerializer.FormatMethod(31888)] = 149;
            managerID[ConfigSerializer.FormatMethod(31859)] = 150;
            managerID[ConfigSerializer.FormatMethod(32218)] = 151;
            managerID[ConfigSerializer.FormatMethod(32453)] = 152;
            managerID[ConfigSerializer.FormatMethod(32354)] = 153;
            managerID[ConfigSerializer.FormatMethod(32001)] = 154;
            managerID[ConfigSerializer.FormatMethod(32573)] = 155;
            managerID[ConfigSerializer.FormatMethod(32528)] = 156;
            managerID[ConfigSerializer.FormatMethod(32650)] = 157;
            managerID[ConfigSerializer.FormatMethod(32070)] = 158;
            // Codes keep rising by one per line through this stretch; here the value is 159, the
            // line's position counted from 0.
            managerID[ConfigSerializer.FormatMethod(32857)] = 159;
            managerID[ConfigSerializer.FormatMethod(32802)] = 160;
            managerID[ConfigSerializer.FormatMethod(32815)] = 161;
            managerID[ConfigSerializer.FormatMethod(32881)] = 162;
            managerID[ConfigSerializer.FormatMethod(32838)] = 163;
            managerID[ConfigSerializer.FormatMethod(32870)] = 164;
            managerID[ConfigSerializer.FormatMethod(32295)] = 165;
            managerID[ConfigSerializer.FormatMethod(32894)] = 166;
            managerID[ConfigSerializer.FormatMethod(32966)] = 167;
            managerID[ConfigSerializer.FormatMethod(32911)] = 168;
            managerID[ConfigSerializer.FormatMethod(32924)] = 169;
            managerID[ConfigSerializer.FormatMethod(32947)] = 170;
            managerID[ConfigSerializer.FormatMethod(33034)] = 171;
            managerID[ConfigSerializer.FormatMethod(32979)] = 172;
            managerID[ConfigSerializer.FormatMethod(32992)] = 173;
            managerID[ConfigSerializer.FormatMethod(33015)] = 174;
            managerID[ConfigSerializer.FormatMethod(32521)] = 175;
            managerID[ConfigSerializer.FormatMethod(33047)] = 176;
            managerID[ConfigSerializer.FormatMethod(33115)] = 177;
            managerID[ConfigSerializer.FormatMethod(33060)] = 178;
            managerID[ConfigSerializer.FormatMethod(33073)] = 179;
            managerID[ConfigSerializer.FormatMethod(33128)] = 180;
            managerID[ConfigSerializer.FormatMethod(33096)] = 181;
            managerID[ConfigSerializer.FormatMethod(32739)] = 182;
            managerID[ConfigSerializer.FormatMethod(32336)] = 183;
            managerID[ConfigSerializer.FormatMethod(33209)] = 184;
            managerID[ConfigSerializer.FormatMethod(33154)] = 185;
            managerID[ConfigSerializer.FormatMethod(33167)] = 186;
            managerID[ConfigSerializer.FormatMethod(33190)] = 187;
            managerID[ConfigSerializer.FormatMethod(33222)] = 188;
            // The pattern continues unchanged: one FormatMethod call gives the key and the
            // position gives the code, here 189.
            managerID[ConfigSerializer.FormatMethod(32562)] = 189;
            managerID[ConfigSerializer.FormatMethod(32432)] = 190;
            managerID[ConfigSerializer.FormatMethod(33322)] = 191;
            managerID[ConfigSerializer.FormatMethod(33267)] = 192;
            managerID[ConfigSerializer.FormatMethod(33280)] = 193;
            managerID[ConfigSerializer.FormatMethod(33346)] = 194;
            managerID[ConfigSerializer.FormatMethod(33303)] = 195;
            managerID[ConfigSerializer.FormatMethod(33335)] = 196;
            managerID[ConfigSerializer.FormatMethod(32379)] = 197;
            managerID[ConfigSerializer.FormatMethod(33359)] = 198;
            managerID[ConfigSerializer.FormatMethod(33431)] = 199;
            managerID[ConfigSerializer.FormatMethod(33376)] = 200;
            managerID[ConfigSerializer.FormatMethod(33389)] = 201;
            managerID[ConfigSerializer.FormatMethod(33412)] = 202;
            managerID[ConfigSerializer.FormatMethod(33499)] = 203;
            managerID[ConfigSerializer.FormatMethod(33444)] = 204;
            managerID[ConfigSerializer.FormatMethod(33457)] = 205;
            managerID[ConfigSerializer.FormatMethod(33480)] = 206;
            managerID[ConfigSerializer.FormatMethod(32732)] = 207;
            managerID[ConfigSerializer.FormatMethod(33512)] = 208;
            managerID[ConfigSerializer.FormatMethod(33580)] = 209;
            managerID[ConfigSerializer.FormatMethod(33525)] = 210;
            managerID[ConfigSerializer.FormatMethod(33538)] = 211;
            managerID[ConfigSerializer.FormatMethod(33593)] = 212;
            managerID[ConfigSerializer.FormatMethod(33561)] = 213;
            managerID[ConfigSerializer.FormatMethod(32594)] = 214;
            managerID[ConfigSerializer.FormatMethod(32414)] = 215;
            managerID[ConfigSerializer.FormatMethod(33674)] = 216;
            managerID[ConfigSerializer.FormatMethod(33619)] = 217;
            managerID[ConfigSerializer.FormatMethod(33632)] = 218;
            managerID[ConfigSerializer.FormatMethod(33655)] = 219;
            managerID[ConfigSerializer.FormatMethod(33687)] = 220;
            managerID[ConfigSerializer.FormatMethod(32639)] = 221;
            // Final entry, code 222. A new key appended after it with code 223 keeps the codes
            // contiguous. Appending a line whose argument yields an existing key's string would
            // instead replace that key's earlier code.
            managerID[ConfigSerializer.FormatMethod(33700)] = 222;
        }
    }
}
