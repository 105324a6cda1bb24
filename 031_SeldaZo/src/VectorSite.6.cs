namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        /// <summary>
        /// Rebuilds the shared keyword table from scratch. Each entry maps the string returned by
        /// Activity.ExtractEditor for one argument to a numeric position, 0 through 222 in source
        /// order. The numbers form one unbroken ascending run, so a new keyword fits most simply at
        /// 223 and beyond. Inserting one in the middle would shift every later position and change
        /// what callers read for each of those keywords.
        /// </summary>
        private static void OrderDialog()
        {
            // A fresh dictionary is assigned instead of clearing the old one. Any reference to the
            // previous table taken before this call keeps the old contents, and lookups through
            // keywordsID see the new table only after this line runs. The default comparer is
            // ordinal and case-sensitive, so keys match only on exact text.
            keywordsID = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer setter either adds or overwrites, and it never throws on a repeated key.
            // If ExtractEditor yields the same string twice, the later line silently replaces the
            // earlier value. A null return would make the indexer throw ArgumentNullException and
            // leave the table partly filled.
            keywordsID[Activity.ExtractEditor(31891)] = 0;
            keywordsID[Activity.ExtractEditor(31902)] = 1;
            keywordsID[Activity.ExtractEditor(31915)] = 2;
            keywordsID[Activity.ExtractEditor(31932)] = 3;
            keywordsID[Activity.ExtractEditor(31953)] = 4;
            keywordsID[Activity.ExtractEditor(31966)] = 5;
            keywordsID[Activity.ExtractEditor(31981)] = 6;
            keywordsID[Activity.ExtractEditor(32770)] = 7;
            keywordsID[Activity.ExtractEditor(32021)] = 8;
            keywordsID[Activity.ExtractEditor(32040)] = 9;
            keywordsID[Activity.ExtractEditor(32061)] = 10;
            keywordsID[Activity.ExtractEditor(32078)] = 11;
            keywordsID[Activity.ExtractEditor(32087)] = 12;
            // The argument 32098 is used again further down with position 140. Because later
            // writes win, a lookup of this key returns 140, not 13. Moving either line changes
            // which value survives.
            keywordsID[Activity.ExtractEditor(32098)] = 13;
            keywordsID[Activity.ExtractEditor(32111)] = 14;
            keywordsID[Activity.ExtractEditor(32124)] = 15;
            keywordsID[Activity.ExtractEditor(32135)] = 16;
            keywordsID[Activity.ExtractEditor(32144)] = 17;
            keywordsID[Activity.ExtractEditor(32151)] = 18;
            keywordsID[Activity.ExtractEditor(32158)] = 19;
            keywordsID[Activity.ExtractEditor(32169)] = 20;
            keywordsID[Activity.ExtractEditor(32178)] = 21;
            keywordsID[Activity.ExtractEditor(32187)] = 22;
            keywordsID[Activity.ExtractEditor(32194)] = 23;
            keywordsID[Activity.ExtractEditor(32205)] = 24;
            keywordsID[Activity.ExtractEditor(32216)] = 25;
            keywordsID[Activity.ExtractEditor(32225)] = 26;
            keywordsID[Activity.ExtractEditor(32236)] = 27;
            keywordsID[Activity.ExtractEditor(32255)] = 28;
            keywordsID[Activity.ExtractEditor(32264)] = 29;
            keywordsID[Activity.ExtractEditor(32275)] = 30;
            keywordsID[Activity.ExtractEditor(32290)] = 31;
            keywordsID[Activity.ExtractEditor(32307)] = 32;
            keywordsID[Activity.ExtractEditor(32312)] = 33;
            keywordsID[Activity.ExtractEditor(32315)] = 34;
            keywordsID[Activity.ExtractEditor(32318)] = 35;
            keywordsID[Activity.ExtractEditor(32321)] = 36;
            keywordsID[Activity.ExtractEditor(32324)] = 37;
            keywordsID[Activity.ExtractEditor(32327)] = 38;
            keywordsID[Activity.ExtractEditor(32330)] = 39;
            // Small arguments such as this one and 163 below sit among the large ones. The
            // position still follows the right-hand value, 40 here and 54 below.
            keywordsID[Activity.ExtractEditor(166)] = 40;
            keywordsID[Activity.ExtractEditor(32333)] = 41;
            keywordsID[Activity.ExtractEditor(32336)] = 42;
            keywordsID[Activity.ExtractEditor(32339)] = 43;
            keywordsID[Activity.ExtractEditor(32342)] = 44;
            keywordsID[Activity.ExtractEditor(32345)] = 45;
            keywordsID[Activity.ExtractEditor(32348)] = 46;
            keywordsID[Activity.ExtractEditor(32351)] = 47;
            keywordsID[Activity.ExtractEditor(32354)] = 48;
            keywordsID[Activity.ExtractEditor(32357)] = 49;
            keywordsID[Activity.ExtractEditor(32360)] = 50;
            keywordsID[Activity.ExtractEditor(32363)] = 51;
            keywordsID[Activity.ExtractEditor(32366)] = 52;
            keywordsID[Activity.ExtractEditor(32369)] = 53;
            keywordsID[Activity.ExtractEditor(163)] = 54;
            keywordsID[Activity.ExtractEditor(32372)] = 55;
            keywordsID[Activity.ExtractEditor(32375)] = 56;
            keywordsID[Activity.ExtractEditor(32378)] = 57;
            keywordsID[Activity.ExtractEditor(32381)] = 58;
            keywordsID[Activity.ExtractEditor(32384)] = 59;
            keywordsID[Activity.ExtractEditor(32407)] = 60;
            keywordsID[Activity.ExtractEditor(32426)] = 61;
            keywordsID[Activity.ExtractEditor(32451)] = 62;
            keywordsID[Activity.ExtractEditor(32474)] = 63;
            keywordsID[Activity.ExtractEditor(33192)] = 64;
            keywordsID[Activity.ExtractEditor(32514)] = 65;
            keywordsID[Activity.ExtractEditor(32517)] = 66;
            keywordsID[Activity.ExtractEditor(32520)] = 67;
            keywordsID[Activity.ExtractEditor(30634)] = 68;
            keywordsID[Activity.ExtractEditor(32523)] = 69;
            keywordsID[Activity.ExtractEditor(32526)] = 70;
            keywordsID[Activity.ExtractEditor(31032)] = 71;
            keywordsID[Activity.ExtractEditor(32529)] = 72;
            keywordsID[Activity.ExtractEditor(32532)] = 73;
            keywordsID[Activity.ExtractEditor(32535)] = 74;
            keywordsID[Activity.ExtractEditor(32538)] = 75;
            keywordsID[Activity.ExtractEditor(32541)] = 76;
            keywordsID[Activity.ExtractEditor(32544)] = 77;
            keywordsID[Activity.ExtractEditor(32547)] = 78;
            keywordsID[Activity.ExtractEditor(32550)] = 79;
            keywordsID[Activity.ExtractEditor(32553)] = 80;
            keywordsID[Activity.ExtractEditor(32556)] = 81;
            keywordsID[Activity.ExtractEditor(32559)] = 82;
            keywordsID[Activity.ExtractEditor(32562)] = 83;
            keywordsID[Activity.ExtractEditor(32565)] = 84;
            keywordsID[Activity.ExtractEditor(32568)] = 85;
            keywordsID[Activity.ExtractEditor(32571)] = 86;
            keywordsID[Activity.ExtractEditor(32574)] = 87;
            keywordsID[Activity.ExtractEditor(32577)] = 88;
            keywordsID[Activity.ExtractEditor(32580)] = 89;
            keywordsID[Activity.ExtractEditor(32583)] = 90;
            keywordsID[Activity.ExtractEditor(32586)] = 91;
            keywordsID[Activity.ExtractEditor(32605)] = 92;
            keywordsID[Activity.ExtractEditor(32612)] = 93;
            keywordsID[Activity.ExtractEditor(32633)] = 94;
            // The argument 33004 is written here with 95 and again with 97, 109, 111, 112, 117 and
            // 125. Only the last of these, 125, remains after the method finishes, so positions
            // 95, 97, 109, 111, 112 and 117 cannot be reached through this key. Counting this key
            // once and 32098 once, the 223 assignments leave at most 216 entries.
            keywordsID[Activity.ExtractEditor(33004)] = 95;
            // The argument here sits well above the neighbouring range. Its position, 96, is set
            // only by this line.
            keywordsID[Activity.ExtractEditor(38978)] = 96;
            keywordsID[Activity.ExtractEditor(33004)] = 97;
            keywordsID[Activity.ExtractEditor(33017)] = 98;
            keywordsID[Activity.ExtractEditor(32725)] = 99;
            keywordsID[Activity.ExtractEditor(33046)] = 100;
            keywordsID[Activity.ExtractEditor(33127)] = 101;
            keywordsID[Activity.ExtractEditor(32924)] = 102;
            keywordsID[Activity.ExtractEditor(32937)] = 103;
            keywordsID[Activity.ExtractEditor(33214)] = 104;
            keywordsID[Activity.ExtractEditor(33144)] = 105;
            keywordsID[Activity.ExtractEditor(34238)] = 106;
            keywordsID[Activity.ExtractEditor(32845)] = 107;
            keywordsID[Activity.ExtractEditor(33446)] = 108;
            keywordsID[Activity.ExtractEditor(33004)] = 109;
            keywordsID[Activity.ExtractEditor(34351)] = 110;
            keywordsID[Activity.ExtractEditor(33004)] = 111;
            keywordsID[Activity.ExtractEditor(33004)] = 112;
            // Arguments are not in ascending order from this point on. The position comes from the
            // right-hand value alone, never from the argument, so reordering lines is harmless
            // except where two lines share a key.
            keywordsID[Activity.ExtractEditor(32495)] = 113;
            keywordsID[Activity.ExtractEditor(32000)] = 114;
            keywordsID[Activity.ExtractEditor(32793)] = 115;
            keywordsID[Activity.ExtractEditor(33071)] = 116;
            keywordsID[Activity.ExtractEditor(33004)] = 117;
            keywordsID[Activity.ExtractEditor(32911)] = 118;
            keywordsID[Activity.ExtractEditor(33379)] = 119;
            keywordsID[Activity.ExtractEditor(33235)] = 120;
            keywordsID[Activity.ExtractEditor(33599)] = 121;
            keywordsID[Activity.ExtractEditor(34703)] = 122;
            keywordsID[Activity.ExtractEditor(32872)] = 123;
            keywordsID[Activity.ExtractEditor(33524)] = 124;
            // This is the final write for the key from 33004, so the surviving value for it is
            // 125. Adding any later line with the same argument would replace it again.
            keywordsID[Activity.ExtractEditor(33004)] = 125;
            keywordsID[Activity.ExtractEditor(34816)] = 126;
            keywordsID[Activity.ExtractEditor(34332)] = 127;
            keywordsID[Activity.ExtractEditor(32654)] = 128;
            keywordsID[Activity.ExtractEditor(32675)] = 129;
            keywordsID[Activity.ExtractEditor(32684)] = 130;
            keywordsID[Activity.ExtractEditor(32753)] = 131;
            keywordsID[Activity.ExtractEditor(32718)] = 132;
            keywordsID[Activity.ExtractEditor(33704)] = 133;
            keywordsID[Activity.ExtractEditor(32738)] = 134;
            keywordsID[Activity.ExtractEditor(33289)] = 135;
            keywordsID[Activity.ExtractEditor(33880)] = 136;
            keywordsID[Activity.ExtractEditor(33397)] = 137;
            keywordsID[Activity.ExtractEditor(32818)] = 138;
            keywordsID[Activity.ExtractEditor(33573)] = 139;
            // This is the second write for the key from 32098, and it overrides the 13 set near
            // the top.
            keywordsID[Activity.ExtractEditor(32098)] = 140;
            keywordsID[Activity.ExtractEditor(33797)] = 141;
            keywordsID[Activity.ExtractEditor(33246)] = 142;
            keywordsID[Activity.ExtractEditor(33723)] = 143;
            keywordsID[Activity.ExtractEditor(33640)] = 144;
            keywordsID[Activity.ExtractEditor(33774)] = 145;
            keywordsID[Activity.ExtractEditor(33853)] = 146;
            keywordsID[Activity.ExtractEditor(33203)] = 147;
            keywordsID[Activity.ExtractEditor(33594)] = 148;
            keywordsID[Activity.ExtractEditor(32985)] = 149;
            keywordsID[Activity.ExtractEditor(32956)] = 150;
            keywordsID[Activity.ExtractEditor(33315)] = 151;
            keywordsID[Activity.ExtractEditor(33550)] = 152;
            keywordsID[Activity.ExtractEditor(33451)] = 153;
            keywordsID[Activity.ExtractEditor(33098)] = 154;
            keywordsID[Activity.ExtractEditor(33670)] = 155;
            keywordsID[Activity.ExtractEditor(33625)] = 156;
            keywordsID[Activity.ExtractEditor(33747)] = 157;
            keywordsID[Activity.ExtractEditor(33167)] = 158;
            keywordsID[Activity.ExtractEditor(33954)] = 159;
            keywordsID[Activity.ExtractEditor(33899)] = 160;
            keywordsID[Activity.ExtractEditor(33912)] = 161;
            keywordsID[Activity.ExtractEditor(33978)] = 162;
            keywordsID[Activity.ExtractEditor(33935)] = 163;
            keywordsID[Activity.ExtractEditor(33967)] = 164;
            keywordsID[Activity.ExtractEditor(33392)] = 165;
            keywordsID[Activity.ExtractEditor(33991)] = 166;
            keywordsID[Activity.ExtractEditor(34063)] = 167;
            keywordsID[Activity.ExtractEditor(34008)] = 168;
            keywordsID[Activity.ExtractEditor(34021)] = 169;
            keywordsID[Activity.ExtractEditor(34044)] = 170;
            keywordsID[Activity.ExtractEditor(34131)] = 171;
            keywordsID[Activity.ExtractEditor(34076)] = 172;
            keywordsID[Activity.ExtractEditor(34089)] = 173;
            keywordsID[Activity.ExtractEditor(34112)] = 174;
            keywordsID[Activity.ExtractEditor(33618)] = 175;
            keywordsID[Activity.ExtractEditor(34144)] = 176;
            keywordsID[Activity.ExtractEditor(34212)] = 177;
            keywordsID[Activity.ExtractEditor(34157)] = 178;
            keywordsID[Activity.ExtractEditor(34170)] = 179;
            keywordsID[Activity.ExtractEditor(34225)] = 180;
            keywordsID[Activity.ExtractEditor(34193)] = 181;
            keywordsID[Activity.ExtractEditor(33836)] = 182;
            keywordsID[Activity.ExtractEditor(33433)] = 183;
            keywordsID[Activity.ExtractEditor(34306)] = 184;
            keywordsID[Activity.ExtractEditor(34251)] = 185;
            keywordsID[Activity.ExtractEditor(34264)] = 186;
            keywordsID[Activity.ExtractEditor(34287)] = 187;
            keywordsID[Activity.ExtractEditor(34319)] = 188;
            keywordsID[Activity.ExtractEditor(33659)] = 189;
            keywordsID[Activity.ExtractEditor(33529)] = 190;
            keywordsID[Activity.ExtractEditor(34419)] = 191;
            keywordsID[Activity.ExtractEditor(34364)] = 192;
            keywordsID[Activity.ExtractEditor(34377)] = 193;
            keywordsID[Activity.ExtractEditor(34443)] = 194;
            keywordsID[Activity.ExtractEditor(34400)] = 195;
            keywordsID[Activity.ExtractEditor(34432)] = 196;
            keywordsID[Activity.ExtractEditor(33476)] = 197;
            keywordsID[Activity.ExtractEditor(34456)] = 198;
            keywordsID[Activity.ExtractEditor(34528)] = 199;
            keywordsID[Activity.ExtractEditor(34473)] = 200;
            keywordsID[Activity.ExtractEditor(34486)] = 201;
            keywordsID[Activity.ExtractEditor(34509)] = 202;
            keywordsID[Activity.ExtractEditor(34596)] = 203;
            keywordsID[Activity.ExtractEditor(34541)] = 204;
            keywordsID[Activity.ExtractEditor(34554)] = 205;
            keywordsID[Activity.ExtractEditor(34577)] = 206;
            keywordsID[Activity.ExtractEditor(33829)] = 207;
            keywordsID[Activity.ExtractEditor(34609)] = 208;
            keywordsID[Activity.ExtractEditor(34677)] = 209;
            keywordsID[Activity.ExtractEditor(34622)] = 210;
            keywordsID[Activity.ExtractEditor(34635)] = 211;
            keywordsID[Activity.ExtractEditor(34690)] = 212;
            keywordsID[Activity.ExtractEditor(34658)] = 213;
            keywordsID[Activity.ExtractEditor(33691)] = 214;
            keywordsID[Activity.ExtractEditor(33511)] = 215;
            keywordsID[Activity.ExtractEditor(34771)] = 216;
            keywordsID[Activity.ExtractEditor(34716)] = 217;
            keywordsID[Activity.ExtractEditor(34729)] = 218;
            keywordsID[Activity.ExtractEditor(34752)] = 219;
            keywordsID[Activity.ExtractEditor(34784)] = 220;
            keywordsID[Activity.ExtractEditor(33736)] = 221;
            // The highest position assigned is 222. Code that sizes arrays from these positions
            // needs at least 223 slots, even though fewer distinct keys exist.
            keywordsID[Activity.ExtractEditor(34797)] = 222;
        }
    }
}
