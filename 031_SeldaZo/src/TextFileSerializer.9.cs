using System.Collections.Generic;

namespace SeldaZo
{
    
    internal partial class TextFileSerializer : AspectOptions
    {
        
        /// <summary>
        /// Fills the static activePath table that maps each string returned by
        /// StubSettings.RegisterTemplate to a fixed code from 0 to 222. The table is rebuilt from
        /// scratch on every call, so anything added to activePath before the call is dropped.
        /// </summary>
        private static void EditDialog()
        {
            // A new dictionary is assigned before any entry is added. Code that reads activePath
            // during the fill can see a partly built table. After the fill completes, the table
            // holds only the entries written below. Its default comparer is ordinal and
            // case-sensitive, so keys that differ only in case stay separate.
            TextFileSerializer.activePath = new System.Collections.Generic.Dictionary<string, int>();
            // Every entry uses the indexer, not Add. A key that is already present is overwritten
            // instead of raising ArgumentException, so when two lines produce the same key, the
            // line written later decides its code. A null key still throws ArgumentNullException
            // and stops the fill, leaving the remaining lines unapplied.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31891)] = 0;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31902)] = 1;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31915)] = 2;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31932)] = 3;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31953)] = 4;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31966)] = 5;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31981)] = 6;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32770)] = 7;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32021)] = 8;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32040)] = 9;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32061)] = 10;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32078)] = 11;
            // The argument 32098 is used here for code 13 and again for code 140. If
            // RegisterTemplate returns equal strings for equal arguments, this entry ends up
            // mapped to 140, and no key is left pointing at 13.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32087)] = 12;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32098)] = 13;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32111)] = 14;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32124)] = 15;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32135)] = 16;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32144)] = 17;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32151)] = 18;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32158)] = 19;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32169)] = 20;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32178)] = 21;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32187)] = 22;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32194)] = 23;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32205)] = 24;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32216)] = 25;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32225)] = 26;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32236)] = 27;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32255)] = 28;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32264)] = 29;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32275)] = 30;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32290)] = 31;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32307)] = 32;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32312)] = 33;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32315)] = 34;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32318)] = 35;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32321)] = 36;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32324)] = 37;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32327)] = 38;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32330)] = 39;
            // The arguments here and for code 54 are far below the surrounding range. The codes
            // still follow the running sequence, so each code comes from its position in the list,
            // not from the argument.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(166)] = 40;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32333)] = 41;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32336)] = 42;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32339)] = 43;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32342)] = 44;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32345)] = 45;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32348)] = 46;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32351)] = 47;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32354)] = 48;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32357)] = 49;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32360)] = 50;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32363)] = 51;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32366)] = 52;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32369)] = 53;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(163)] = 54;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32372)] = 55;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32375)] = 56;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32378)] = 57;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32381)] = 58;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32384)] = 59;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32407)] = 60;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32426)] = 61;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32451)] = 62;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32474)] = 63;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33192)] = 64;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32514)] = 65;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32517)] = 66;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32520)] = 67;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(30634)] = 68;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32523)] = 69;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32526)] = 70;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(31032)] = 71;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32529)] = 72;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32532)] = 73;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32535)] = 74;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32538)] = 75;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32541)] = 76;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32544)] = 77;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32547)] = 78;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32550)] = 79;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32553)] = 80;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32556)] = 81;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32559)] = 82;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32562)] = 83;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32565)] = 84;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32568)] = 85;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32571)] = 86;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32574)] = 87;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32577)] = 88;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32580)] = 89;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32583)] = 90;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32586)] = 91;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32605)] = 92;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32612)] = 93;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32633)] = 94;
            // The argument 33004 first appears here for code 95. It is used again for codes 97,
            // 109, 111, 112, 117 and 125. If equal arguments give equal strings, only the last of
            // these, 125, survives. None of the earlier codes is then reachable through this key.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 95;
            // Code 96 sits between two uses of 33004, so removing or reordering either of those
            // lines does not change it. Moving the final 33004 line above another 33004 line would
            // change which code that key resolves to.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(38978)] = 96;
            // This line overwrites the 33004 entry written for code 95. The dictionary count does
            // not grow here.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 97;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33017)] = 98;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32725)] = 99;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33046)] = 100;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33127)] = 101;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32924)] = 102;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32937)] = 103;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33214)] = 104;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33144)] = 105;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34238)] = 106;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32845)] = 107;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33446)] = 108;
            // This line is another overwrite of the 33004 entry, this time with 109. The earlier
            // value is lost.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 109;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34351)] = 110;
            // This line and the next both rewrite the 33004 entry, first with 111 and then with
            // 112.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 111;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 112;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32495)] = 113;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32000)] = 114;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32793)] = 115;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33071)] = 116;
            // This is another rewrite of the 33004 entry, here with 117, before the final one at
            // code 125.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 117;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32911)] = 118;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33379)] = 119;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33235)] = 120;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33599)] = 121;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34703)] = 122;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32872)] = 123;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33524)] = 124;
            // This is the last assignment for 33004, so 125 is the value that key keeps after the
            // method returns. Adding a later line with the same argument would silently replace
            // it.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33004)] = 125;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34816)] = 126;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34332)] = 127;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32654)] = 128;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32675)] = 129;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32684)] = 130;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32753)] = 131;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32718)] = 132;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33704)] = 133;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32738)] = 134;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33289)] = 135;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33880)] = 136;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33397)] = 137;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32818)] = 138;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33573)] = 139;
            // This is the second use of 32098. It replaces code 13 with 140 for that key.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32098)] = 140;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33797)] = 141;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33246)] = 142;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33723)] = 143;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33640)] = 144;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33774)] = 145;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33853)] = 146;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33203)] = 147;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33594)] = 148;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32985)] = 149;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(32956)] = 150;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33315)] = 151;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33550)] = 152;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33451)] = 153;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33098)] = 154;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33670)] = 155;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33625)] = 156;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33747)] = 157;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33167)] = 158;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33954)] = 159;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33899)] = 160;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33912)] = 161;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33978)] = 162;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33935)] = 163;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33967)] = 164;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33392)] = 165;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33991)] = 166;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34063)] = 167;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34008)] = 168;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34021)] = 169;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34044)] = 170;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34131)] = 171;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34076)] = 172;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34089)] = 173;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34112)] = 174;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33618)] = 175;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34144)] = 176;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34212)] = 177;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34157)] = 178;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34170)] = 179;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34225)] = 180;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34193)] = 181;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33836)] = 182;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33433)] = 183;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34306)] = 184;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34251)] = 185;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34264)] = 186;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34287)] = 187;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34319)] = 188;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33659)] = 189;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33529)] = 190;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34419)] = 191;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34364)] = 192;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34377)] = 193;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34443)] = 194;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34400)] = 195;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34432)] = 196;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33476)] = 197;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34456)] = 198;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34528)] = 199;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34473)] = 200;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34486)] = 201;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34509)] = 202;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34596)] = 203;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34541)] = 204;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34554)] = 205;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34577)] = 206;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33829)] = 207;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34609)] = 208;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34677)] = 209;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34622)] = 210;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34635)] = 211;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34690)] = 212;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34658)] = 213;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33691)] = 214;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33511)] = 215;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34771)] = 216;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34716)] = 217;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34729)] = 218;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34752)] = 219;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34784)] = 220;
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(33736)] = 221;
            // This is the highest code written, 222. There are 223 assignments but, with the
            // repeated arguments above, at most 216 distinct keys. Code that walks the values or
            // relies on the count should not assume one key per code from 0 to 222. Any new entry
            // should take the next unused code after 222 so that existing mappings keep their
            // values.
            TextFileSerializer.activePath[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}
