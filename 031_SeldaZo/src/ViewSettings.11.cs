namespace SeldaZo {
    using System.Collections.Generic;
    
    
    /// <summary>
    ///Represents View Settings.
    ///</summary>
    internal partial class ViewSettings : DomainToken {

        /// <summary>
        /// Builds the name-to-code table held in uriHeader, with codes 0 to 222 assigned in the
        /// order the lines appear. Each call replaces the field with a fresh dictionary, so any
        /// entries added to the old one by other code are dropped rather than merged.
        /// </summary>
        private static void ExtractConfig() {
            // The dictionary uses the default string comparer, so lookups are ordinal and
            // case-sensitive. A name that differs from a key only in letter case is not found.
            uriHeader = new Dictionary<string, int>();
            // Entries are stored through the indexer, not Add. A key that comes up a second time
            // overwrites the earlier code instead of throwing, so the order of these lines decides
            // which code a repeated name ends up with. If RebuildConfig returned null for any
            // argument, the indexer would throw ArgumentNullException and leave the table partly
            // filled.
            uriHeader[ProcessEditor.RebuildConfig(31891)] = 0;
            uriHeader[ProcessEditor.RebuildConfig(31902)] = 1;
            uriHeader[ProcessEditor.RebuildConfig(31915)] = 2;
            uriHeader[ProcessEditor.RebuildConfig(31932)] = 3;
            uriHeader[ProcessEditor.RebuildConfig(31953)] = 4;
            uriHeader[ProcessEditor.RebuildConfig(31966)] = 5;
            uriHeader[ProcessEditor.RebuildConfig(31981)] = 6;
            uriHeader[ProcessEditor.RebuildConfig(32770)] = 7;
            uriHeader[ProcessEditor.RebuildConfig(32021)] = 8;
            uriHeader[ProcessEditor.RebuildConfig(32040)] = 9;
            uriHeader[ProcessEditor.RebuildConfig(32061)] = 10;
            uriHeader[ProcessEditor.RebuildConfig(32078)] = 11;
            uriHeader[ProcessEditor.RebuildConfig(32087)] = 12;
            // The argument 32098 is used again further down for code 140. If RebuildConfig yields
            // the same string both times, the lookup returns 140, and code 13 is never produced by
            // this table.
            uriHeader[ProcessEditor.RebuildConfig(32098)] = 13;
            uriHeader[ProcessEditor.RebuildConfig(32111)] = 14;
            uriHeader[ProcessEditor.RebuildConfig(32124)] = 15;
            uriHeader[ProcessEditor.RebuildConfig(32135)] = 16;
            uriHeader[ProcessEditor.RebuildConfig(32144)] = 17;
            uriHeader[ProcessEditor.RebuildConfig(32151)] = 18;
            uriHeader[ProcessEditor.RebuildConfig(32158)] = 19;
            uriHeader[ProcessEditor.RebuildConfig(32169)] = 20;
            uriHeader[ProcessEditor.RebuildConfig(32178)] = 21;
            uriHeader[ProcessEditor.RebuildConfig(32187)] = 22;
            uriHeader[ProcessEditor.RebuildConfig(32194)] = 23;
            uriHeader[ProcessEditor.RebuildConfig(32205)] = 24;
            uriHeader[ProcessEditor.RebuildConfig(32216)] = 25;
            uriHeader[ProcessEditor.RebuildConfig(32225)] = 26;
            uriHeader[ProcessEditor.RebuildConfig(32236)] = 27;
            uriHeader[ProcessEditor.RebuildConfig(32255)] = 28;
            uriHeader[ProcessEditor.RebuildConfig(32264)] = 29;
            uriHeader[ProcessEditor.RebuildConfig(32275)] = 30;
            uriHeader[ProcessEditor.RebuildConfig(32290)] = 31;
            uriHeader[ProcessEditor.RebuildConfig(32307)] = 32;
            uriHeader[ProcessEditor.RebuildConfig(32312)] = 33;
            uriHeader[ProcessEditor.RebuildConfig(32315)] = 34;
            uriHeader[ProcessEditor.RebuildConfig(32318)] = 35;
            uriHeader[ProcessEditor.RebuildConfig(32321)] = 36;
            uriHeader[ProcessEditor.RebuildConfig(32324)] = 37;
            uriHeader[ProcessEditor.RebuildConfig(32327)] = 38;
            uriHeader[ProcessEditor.RebuildConfig(32330)] = 39;
            // Arguments 166 here and 163 below lie far outside the range the other lines use. They
            // are still mapped in sequence, to codes 40 and 54, so moving either line shifts
            // nothing else but changes which code that name gets.
            uriHeader[ProcessEditor.RebuildConfig(166)] = 40;
            uriHeader[ProcessEditor.RebuildConfig(32333)] = 41;
            uriHeader[ProcessEditor.RebuildConfig(32336)] = 42;
            uriHeader[ProcessEditor.RebuildConfig(32339)] = 43;
            uriHeader[ProcessEditor.RebuildConfig(32342)] = 44;
            uriHeader[ProcessEditor.RebuildConfig(32345)] = 45;
            uriHeader[ProcessEditor.RebuildConfig(32348)] = 46;
            uriHeader[ProcessEditor.RebuildConfig(32351)] = 47;
            uriHeader[ProcessEditor.RebuildConfig(32354)] = 48;
            uriHeader[ProcessEditor.RebuildConfig(32357)] = 49;
            uriHeader[ProcessEditor.RebuildConfig(32360)] = 50;
            uriHeader[ProcessEditor.RebuildConfig(32363)] = 51;
            uriHeader[ProcessEditor.RebuildConfig(32366)] = 52;
            uriHeader[ProcessEditor.RebuildConfig(32369)] = 53;
            uriHeader[ProcessEditor.RebuildConfig(163)] = 54;
            uriHeader[ProcessEditor.RebuildConfig(32372)] = 55;
            uriHeader[ProcessEditor.RebuildConfig(32375)] = 56;
            uriHeader[ProcessEditor.RebuildConfig(32378)] = 57;
            uriHeader[ProcessEditor.RebuildConfig(32381)] = 58;
            uriHeader[ProcessEditor.RebuildConfig(32384)] = 59;
            uriHeader[ProcessEditor.RebuildConfig(32407)] = 60;
            uriHeader[ProcessEditor.RebuildConfig(32426)] = 61;
            uriHeader[ProcessEditor.RebuildConfig(32451)] = 62;
            uriHeader[ProcessEditor.RebuildConfig(32474)] = 63;
            uriHeader[ProcessEditor.RebuildConfig(33192)] = 64;
            uriHeader[ProcessEditor.RebuildConfig(32514)] = 65;
            uriHeader[ProcessEditor.RebuildConfig(32517)] = 66;
            uriHeader[ProcessEditor.RebuildConfig(32520)] = 67;
            uriHeader[ProcessEditor.RebuildConfig(30634)] = 68;
            uriHeader[ProcessEditor.RebuildConfig(32523)] = 69;
            uriHeader[ProcessEditor.RebuildConfig(32526)] = 70;
            uriHeader[ProcessEditor.RebuildConfig(31032)] = 71;
            uriHeader[ProcessEditor.RebuildConfig(32529)] = 72;
            uriHeader[ProcessEditor.RebuildConfig(32532)] = 73;
            uriHeader[ProcessEditor.RebuildConfig(32535)] = 74;
            uriHeader[ProcessEditor.RebuildConfig(32538)] = 75;
            uriHeader[ProcessEditor.RebuildConfig(32541)] = 76;
            uriHeader[ProcessEditor.RebuildConfig(32544)] = 77;
            uriHeader[ProcessEditor.RebuildConfig(32547)] = 78;
            uriHeader[ProcessEditor.RebuildConfig(32550)] = 79;
            uriHeader[ProcessEditor.RebuildConfig(32553)] = 80;
            uriHeader[ProcessEditor.RebuildConfig(32556)] = 81;
            uriHeader[ProcessEditor.RebuildConfig(32559)] = 82;
            uriHeader[ProcessEditor.RebuildConfig(32562)] = 83;
            uriHeader[ProcessEditor.RebuildConfig(32565)] = 84;
            uriHeader[ProcessEditor.RebuildConfig(32568)] = 85;
            uriHeader[ProcessEditor.RebuildConfig(32571)] = 86;
            uriHeader[ProcessEditor.RebuildConfig(32574)] = 87;
            uriHeader[ProcessEditor.RebuildConfig(32577)] = 88;
            uriHeader[ProcessEditor.RebuildConfig(32580)] = 89;
            uriHeader[ProcessEditor.RebuildConfig(32583)] = 90;
            uriHeader[ProcessEditor.RebuildConfig(32586)] = 91;
            uriHeader[ProcessEditor.RebuildConfig(32605)] = 92;
            uriHeader[ProcessEditor.RebuildConfig(32612)] = 93;
            uriHeader[ProcessEditor.RebuildConfig(32633)] = 94;
            // The argument 33004 is used seven times, for codes 95, 97, 109, 111, 112, 117 and
            // 125. If it maps to one string each time, only the last assignment stands, so that
            // name looks up as 125. The other six codes cannot be reached by name through this
            // table.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 95;
            uriHeader[ProcessEditor.RebuildConfig(38978)] = 96;
            // This line repeats the argument from two lines above. Its code 97 is later
            // overwritten by the same key, unless RebuildConfig gives different results for equal
            // arguments.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 97;
            uriHeader[ProcessEditor.RebuildConfig(33017)] = 98;
            uriHeader[ProcessEditor.RebuildConfig(32725)] = 99;
            uriHeader[ProcessEditor.RebuildConfig(33046)] = 100;
            uriHeader[ProcessEditor.RebuildConfig(33127)] = 101;
            uriHeader[ProcessEditor.RebuildConfig(32924)] = 102;
            uriHeader[ProcessEditor.RebuildConfig(32937)] = 103;
            uriHeader[ProcessEditor.RebuildConfig(33214)] = 104;
            uriHeader[ProcessEditor.RebuildConfig(33144)] = 105;
            uriHeader[ProcessEditor.RebuildConfig(34238)] = 106;
            uriHeader[ProcessEditor.RebuildConfig(32845)] = 107;
            uriHeader[ProcessEditor.RebuildConfig(33446)] = 108;
            // Another repeat of 33004. Code 109 is superseded by the assignments at 111, 112, 117
            // and 125 that follow.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 109;
            uriHeader[ProcessEditor.RebuildConfig(34351)] = 110;
            // Codes 111 and 112 come from back-to-back lines with the same argument. The second
            // line replaces the first at once, so code 111 cannot survive these two lines.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 111;
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 112;
            uriHeader[ProcessEditor.RebuildConfig(32495)] = 113;
            uriHeader[ProcessEditor.RebuildConfig(32000)] = 114;
            uriHeader[ProcessEditor.RebuildConfig(32793)] = 115;
            uriHeader[ProcessEditor.RebuildConfig(33071)] = 116;
            // Code 117 also reuses 33004 and is overwritten again by code 125 further down.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 117;
            uriHeader[ProcessEditor.RebuildConfig(32911)] = 118;
            uriHeader[ProcessEditor.RebuildConfig(33379)] = 119;
            uriHeader[ProcessEditor.RebuildConfig(33235)] = 120;
            uriHeader[ProcessEditor.RebuildConfig(33599)] = 121;
            uriHeader[ProcessEditor.RebuildConfig(34703)] = 122;
            uriHeader[ProcessEditor.RebuildConfig(32872)] = 123;
            uriHeader[ProcessEditor.RebuildConfig(33524)] = 124;
            // This is the last use of 33004, so 125 is the code that name resolves to once the
            // method returns. Adding another line with this argument below it would change that
            // result.
            uriHeader[ProcessEditor.RebuildConfig(33004)] = 125;
            uriHeader[ProcessEditor.RebuildConfig(34816)] = 126;
            uriHeader[ProcessEditor.RebuildConfig(34332)] = 127;
            uriHeader[ProcessEditor.RebuildConfig(32654)] = 128;
            uriHeader[ProcessEditor.RebuildConfig(32675)] = 129;
            uriHeader[ProcessEditor.RebuildConfig(32684)] = 130;
            uriHeader[ProcessEditor.RebuildConfig(32753)] = 131;
            uriHeader[ProcessEditor.RebuildConfig(32718)] = 132;
            uriHeader[ProcessEditor.RebuildConfig(33704)] = 133;
            uriHeader[ProcessEditor.RebuildConfig(32738)] = 134;
            uriHeader[ProcessEditor.RebuildConfig(33289)] = 135;
            uriHeader[ProcessEditor.RebuildConfig(33880)] = 136;
            uriHeader[ProcessEditor.RebuildConfig(33397)] = 137;
            uriHeader[ProcessEditor.RebuildConfig(32818)] = 138;
            uriHeader[ProcessEditor.RebuildConfig(33573)] = 139;
            // This repeats the argument of code 13 and, coming later, wins. Swapping this line
            // above the earlier one would make the name resolve to 13 instead.
            uriHeader[ProcessEditor.RebuildConfig(32098)] = 140;
            uriHeader[ProcessEditor.RebuildConfig(33797)] = 141;
            uriHeader[ProcessEditor.RebuildConfig(33246)] = 142;
            uriHeader[ProcessEditor.RebuildConfig(33723)] = 143;
            uriHeader[ProcessEditor.RebuildConfig(33640)] = 144;
            uriHeader[ProcessEditor.RebuildConfig(33774)] = 145;
            uriHeader[ProcessEditor.RebuildConfig(33853)] = 146;
            uriHeader[ProcessEditor.RebuildConfig(33203)] = 147;
            uriHeader[ProcessEditor.RebuildConfig(33594)] = 148;
            uriHeader[ProcessEditor.RebuildConfig(32985)] = 149;
            uriHeader[ProcessEditor.RebuildConfig(32956)] = 150;
            uriHeader[ProcessEditor.RebuildConfig(33315)] = 151;
            uriHeader[ProcessEditor.RebuildConfig(33550)] = 152;
            uriHeader[ProcessEditor.RebuildConfig(33451)] = 153;
            uriHeader[ProcessEditor.RebuildConfig(33098)] = 154;
            uriHeader[ProcessEditor.RebuildConfig(33670)] = 155;
            uriHeader[ProcessEditor.RebuildConfig(33625)] = 156;
            uriHeader[ProcessEditor.RebuildConfig(33747)] = 157;
            uriHeader[ProcessEditor.RebuildConfig(33167)] = 158;
            uriHeader[ProcessEditor.RebuildConfig(33954)] = 159;
            uriHeader[ProcessEditor.RebuildConfig(33899)] = 160;
            uriHeader[ProcessEditor.RebuildConfig(33912)] = 161;
            uriHeader[ProcessEditor.RebuildConfig(33978)] = 162;
            uriHeader[ProcessEditor.RebuildConfig(33935)] = 163;
            uriHeader[ProcessEditor.RebuildConfig(33967)] = 164;
            uriHeader[ProcessEditor.RebuildConfig(33392)] = 165;
            uriHeader[ProcessEditor.RebuildConfig(33991)] = 166;
            uriHeader[ProcessEditor.RebuildConfig(34063)] = 167;
            uriHeader[ProcessEditor.RebuildConfig(34008)] = 168;
            uriHeader[ProcessEditor.RebuildConfig(34021)] = 169;
            uriHeader[ProcessEditor.RebuildConfig(34044)] = 170;
            uriHeader[ProcessEditor.RebuildConfig(34131)] = 171;
            uriHeader[ProcessEditor.RebuildConfig(34076)] = 172;
            uriHeader[ProcessEditor.RebuildConfig(34089)] = 173;
            uriHeader[ProcessEditor.RebuildConfig(34112)] = 174;
            uriHeader[ProcessEditor.RebuildConfig(33618)] = 175;
            uriHeader[ProcessEditor.RebuildConfig(34144)] = 176;
            uriHeader[ProcessEditor.RebuildConfig(34212)] = 177;
            uriHeader[ProcessEditor.RebuildConfig(34157)] = 178;
            uriHeader[ProcessEditor.RebuildConfig(34170)] = 179;
            uriHeader[ProcessEditor.RebuildConfig(34225)] = 180;
            uriHeader[ProcessEditor.RebuildConfig(34193)] = 181;
            uriHeader[ProcessEditor.RebuildConfig(33836)] = 182;
            uriHeader[ProcessEditor.RebuildConfig(33433)] = 183;
            uriHeader[ProcessEditor.RebuildConfig(34306)] = 184;
            uriHeader[ProcessEditor.RebuildConfig(34251)] = 185;
            uriHeader[ProcessEditor.RebuildConfig(34264)] = 186;
            uriHeader[ProcessEditor.RebuildConfig(34287)] = 187;
            uriHeader[ProcessEditor.RebuildConfig(34319)] = 188;
            uriHeader[ProcessEditor.RebuildConfig(33659)] = 189;
            uriHeader[ProcessEditor.RebuildConfig(33529)] = 190;
            uriHeader[ProcessEditor.RebuildConfig(34419)] = 191;
            uriHeader[ProcessEditor.RebuildConfig(34364)] = 192;
            uriHeader[ProcessEditor.RebuildConfig(34377)] = 193;
            uriHeader[ProcessEditor.RebuildConfig(34443)] = 194;
            uriHeader[ProcessEditor.RebuildConfig(34400)] = 195;
            uriHeader[ProcessEditor.RebuildConfig(34432)] = 196;
            uriHeader[ProcessEditor.RebuildConfig(33476)] = 197;
            uriHeader[ProcessEditor.RebuildConfig(34456)] = 198;
            uriHeader[ProcessEditor.RebuildConfig(34528)] = 199;
            uriHeader[ProcessEditor.RebuildConfig(34473)] = 200;
            uriHeader[ProcessEditor.RebuildConfig(34486)] = 201;
            uriHeader[ProcessEditor.RebuildConfig(34509)] = 202;
            uriHeader[ProcessEditor.RebuildConfig(34596)] = 203;
            uriHeader[ProcessEditor.RebuildConfig(34541)] = 204;
            uriHeader[ProcessEditor.RebuildConfig(34554)] = 205;
            // Code 222 is the highest value this table can return. Because of the overwritten
            // repeats, the dictionary holds fewer than 223 entries whenever RebuildConfig gives
            // equal strings for equal arguments, so its Count is not a reliable upper bound on the
            // codes.
            uriHeader[ProcessEditor.RebuildConfig(34577)] = 206;
            uriHeader[ProcessEditor.RebuildConfig(33829)] = 207;
            uriHeader[ProcessEditor.RebuildConfig(34609)] = 208;
            uriHeader[ProcessEditor.RebuildConfig(34677)] = 209;
            uriHeader[ProcessEditor.RebuildConfig(34622)] = 210;
            uriHeader[ProcessEditor.RebuildConfig(34635)] = 211;
            uriHeader[ProcessEditor.RebuildConfig(34690)] = 212;
            uriHeader[ProcessEditor.RebuildConfig(34658)] = 213;
            uriHeader[ProcessEditor.RebuildConfig(33691)] = 214;
            uriHeader[ProcessEditor.RebuildConfig(33511)] = 215;
            uriHeader[ProcessEditor.RebuildConfig(34771)] = 216;
            uriHeader[ProcessEditor.RebuildConfig(34716)] = 217;
            uriHeader[ProcessEditor.RebuildConfig(34729)] = 218;
            uriHeader[ProcessEditor.RebuildConfig(34752)] = 219;
            uriHeader[ProcessEditor.RebuildConfig(34784)] = 220;
            uriHeader[ProcessEditor.RebuildConfig(33736)] = 221;
            uriHeader[ProcessEditor.RebuildConfig(34797)] = 222;
        }
    }
}
