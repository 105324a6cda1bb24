using System.Collections.Generic;

namespace SeldaZo
{
  internal partial class ViewSettings :
    DomainToken
  {
    #region class members

    /// <summary>
    /// Fills activeId with the decoded names and the numeric codes 0 to 222 that match them. Each
    /// call builds a new table, so entries added to the old one by other code do not carry over.
    /// </summary>
    private static void HideComponent()
    {
      // The dictionary uses the default comparer, so lookups match names exactly, with case and
      // every character counted. A name that differs only in letter case gets no code.
      activeId = new Dictionary<string, int>();

      // Each entry uses the indexer, not Add. A repeated name never throws; it overwrites the
      // earlier code, so the last assignment for a name is the one that stays. The same happens if
      // two different arguments decode to one string. If RebuildConfig returns null for any
      // argument, the indexer throws ArgumentNullException and the rest of the table is left
      // unfilled.
      activeId[ProcessEditor.RebuildConfig(31891)] = 0;
      activeId[ProcessEditor.RebuildConfig(31902)] = 1;
      activeId[ProcessEditor.RebuildConfig(31915)] = 2;
      activeId[ProcessEditor.RebuildConfig(31932)] = 3;
      activeId[ProcessEditor.RebuildConfig(31953)] = 4;
      activeId[ProcessEditor.RebuildConfig(31966)] = 5;
      activeId[ProcessEditor.RebuildConfig(31981)] = 6;
      activeId[ProcessEditor.RebuildConfig(32770)] = 7;
      activeId[ProcessEditor.RebuildConfig(32021)] = 8;
      activeId[ProcessEditor.RebuildConfig(32040)] = 9;
      activeId[ProcessEditor.RebuildConfig(32061)] = 10;
      activeId[ProcessEditor.RebuildConfig(32078)] = 11;
      activeId[ProcessEditor.RebuildConfig(32087)] = 12;
      // The argument 32098 appears again further down with code 140. That later line replaces this
      // entry, so this name ends up with code 140, and no name keeps code 13. Moving either line
      // changes which code survives.
      activeId[ProcessEditor.RebuildConfig(32098)] = 13;
      activeId[ProcessEditor.RebuildConfig(32111)] = 14;
      activeId[ProcessEditor.RebuildConfig(32124)] = 15;
      activeId[ProcessEditor.RebuildConfig(32135)] = 16;
      activeId[ProcessEditor.RebuildConfig(32144)] = 17;
      activeId[ProcessEditor.RebuildConfig(32151)] = 18;
      activeId[ProcessEditor.RebuildConfig(32158)] = 19;
      activeId[ProcessEditor.RebuildConfig(32169)] = 20;
      activeId[ProcessEditor.RebuildConfig(32178)] = 21;
      activeId[ProcessEditor.RebuildConfig(32187)] = 22;
      activeId[ProcessEditor.RebuildConfig(32194)] = 23;
      activeId[ProcessEditor.RebuildConfig(32205)] = 24;
      activeId[ProcessEditor.RebuildConfig(32216)] = 25;
      activeId[ProcessEditor.RebuildConfig(32225)] = 26;
      activeId[ProcessEditor.RebuildConfig(32236)] = 27;
      activeId[ProcessEditor.RebuildConfig(32255)] = 28;
      activeId[ProcessEditor.RebuildConfig(32264)] = 29;
      activeId[ProcessEditor.RebuildConfig(32275)] = 30;
      activeId[ProcessEditor.RebuildConfig(32290)] = 31;
      activeId[ProcessEditor.RebuildConfig(32307)] = 32;
      activeId[ProcessEditor.RebuildConfig(32312)] = 33;
      activeId[ProcessEditor.RebuildConfig(32315)] = 34;
      activeId[ProcessEditor.RebuildConfig(32318)] = 35;
      activeId[ProcessEditor.RebuildConfig(32321)] = 36;
      activeId[ProcessEditor.RebuildConfig(32324)] = 37;
      activeId[ProcessEditor.RebuildConfig(32327)] = 38;
      activeId[ProcessEditor.RebuildConfig(32330)] = 39;
      // The arguments here and at code 54 fall far below the others. Only the decoded string
      // matters to the table, not where the argument sits in that range.
      activeId[ProcessEditor.RebuildConfig(166)] = 40;
      activeId[ProcessEditor.RebuildConfig(32333)] = 41;
      activeId[ProcessEditor.RebuildConfig(32336)] = 42;
      activeId[ProcessEditor.RebuildConfig(32339)] = 43;
      activeId[ProcessEditor.RebuildConfig(32342)] = 44;
      activeId[ProcessEditor.RebuildConfig(32345)] = 45;
      activeId[ProcessEditor.RebuildConfig(32348)] = 46;
      activeId[ProcessEditor.RebuildConfig(32351)] = 47;
      activeId[ProcessEditor.RebuildConfig(32354)] = 48;
      activeId[ProcessEditor.RebuildConfig(32357)] = 49;
      activeId[ProcessEditor.RebuildConfig(32360)] = 50;
      activeId[ProcessEditor.RebuildConfig(32363)] = 51;
      activeId[ProcessEditor.RebuildConfig(32366)] = 52;
      activeId[ProcessEditor.RebuildConfig(32369)] = 53;
      activeId[ProcessEditor.RebuildConfig(163)] = 54;
      activeId[ProcessEditor.RebuildConfig(32372)] = 55;
      activeId[ProcessEditor.RebuildConfig(32375)] = 56;
      activeId[ProcessEditor.RebuildConfig(32378)] = 57;
      activeId[ProcessEditor.RebuildConfig(32381)] = 58;
      activeId[ProcessEditor.RebuildConfig(32384)] = 59;
      activeId[ProcessEditor.RebuildConfig(32407)] = 60;
      activeId[ProcessEditor.RebuildConfig(32426)] = 61;
      activeId[ProcessEditor.RebuildConfig(32451)] = 62;
      activeId[ProcessEditor.RebuildConfig(32474)] = 63;
      activeId[ProcessEditor.RebuildConfig(33192)] = 64;
      activeId[ProcessEditor.RebuildConfig(32514)] = 65;
      activeId[ProcessEditor.RebuildConfig(32517)] = 66;
      activeId[ProcessEditor.RebuildConfig(32520)] = 67;
      activeId[ProcessEditor.RebuildConfig(30634)] = 68;
      activeId[ProcessEditor.RebuildConfig(32523)] = 69;
      activeId[ProcessEditor.RebuildConfig(32526)] = 70;
      activeId[ProcessEditor.RebuildConfig(31032)] = 71;
      activeId[ProcessEditor.RebuildConfig(32529)] = 72;
      activeId[ProcessEditor.RebuildConfig(32532)] = 73;
      activeId[ProcessEditor.RebuildConfig(32535)] = 74;
      activeId[ProcessEditor.RebuildConfig(32538)] = 75;
      activeId[ProcessEditor.RebuildConfig(32541)] = 76;
      activeId[ProcessEditor.RebuildConfig(32544)] = 77;
      activeId[ProcessEditor.RebuildConfig(32547)] = 78;
      activeId[ProcessEditor.RebuildConfig(32550)] = 79;
      activeId[ProcessEditor.RebuildConfig(32553)] = 80;
      activeId[ProcessEditor.RebuildConfig(32556)] = 81;
      activeId[ProcessEditor.RebuildConfig(32559)] = 82;
      activeId[ProcessEditor.RebuildConfig(32562)] = 83;
      activeId[ProcessEditor.RebuildConfig(32565)] = 84;
      activeId[ProcessEditor.RebuildConfig(32568)] = 85;
      activeId[ProcessEditor.RebuildConfig(32571)] = 86;
      activeId[ProcessEditor.RebuildConfig(32574)] = 87;
      activeId[ProcessEditor.RebuildConfig(32577)] = 88;
      activeId[ProcessEditor.RebuildConfig(32580)] = 89;
      activeId[ProcessEditor.RebuildConfig(32583)] = 90;
      activeId[ProcessEditor.RebuildConfig(32586)] = 91;
      activeId[ProcessEditor.RebuildConfig(32605)] = 92;
      activeId[ProcessEditor.RebuildConfig(32612)] = 93;
      activeId[ProcessEditor.RebuildConfig(32633)] = 94;
      // The argument 33004 is used again for codes 97, 109, 111, 112, 117 and 125. Each of those
      // lines overwrites this one, so after the method runs the name maps to 125. Codes 95, 97,
      // 109, 111, 112 and 117 then have no name. Any reordering of these lines changes the code
      // this name keeps.
      activeId[ProcessEditor.RebuildConfig(33004)] = 95;
      activeId[ProcessEditor.RebuildConfig(38978)] = 96;
      // Same argument as code 95. This code is replaced in turn by the later lines that use it.
      activeId[ProcessEditor.RebuildConfig(33004)] = 97;
      activeId[ProcessEditor.RebuildConfig(33017)] = 98;
      activeId[ProcessEditor.RebuildConfig(32725)] = 99;
      activeId[ProcessEditor.RebuildConfig(33046)] = 100;
      activeId[ProcessEditor.RebuildConfig(33127)] = 101;
      activeId[ProcessEditor.RebuildConfig(32924)] = 102;
      activeId[ProcessEditor.RebuildConfig(32937)] = 103;
      activeId[ProcessEditor.RebuildConfig(33214)] = 104;
      activeId[ProcessEditor.RebuildConfig(33144)] = 105;
      activeId[ProcessEditor.RebuildConfig(34238)] = 106;
      activeId[ProcessEditor.RebuildConfig(32845)] = 107;
      activeId[ProcessEditor.RebuildConfig(33446)] = 108;
      // Overwritten again by the lines below that pass 33004.
      activeId[ProcessEditor.RebuildConfig(33004)] = 109;
      activeId[ProcessEditor.RebuildConfig(34351)] = 110;
      activeId[ProcessEditor.RebuildConfig(33004)] = 111;
      activeId[ProcessEditor.RebuildConfig(33004)] = 112;
      activeId[ProcessEditor.RebuildConfig(32495)] = 113;
      activeId[ProcessEditor.RebuildConfig(32000)] = 114;
      activeId[ProcessEditor.RebuildConfig(32793)] = 115;
      activeId[ProcessEditor.RebuildConfig(33071)] = 116;
      activeId[ProcessEditor.RebuildConfig(33004)] = 117;
      activeId[ProcessEditor.RebuildConfig(32911)] = 118;
      activeId[ProcessEditor.RebuildConfig(33379)] = 119;
      activeId[ProcessEditor.RebuildConfig(33235)] = 120;
      activeId[ProcessEditor.RebuildConfig(33599)] = 121;
      activeId[ProcessEditor.RebuildConfig(34703)] = 122;
      activeId[ProcessEditor.RebuildConfig(32872)] = 123;
      activeId[ProcessEditor.RebuildConfig(33524)] = 124;
      // This is the last line that passes 33004, so 125 is the code that name keeps.
      activeId[ProcessEditor.RebuildConfig(33004)] = 125;
      activeId[ProcessEditor.RebuildConfig(34816)] = 126;
      activeId[ProcessEditor.RebuildConfig(34332)] = 127;
      activeId[ProcessEditor.RebuildConfig(32654)] = 128;
      activeId[ProcessEditor.RebuildConfig(32675)] = 129;
      activeId[ProcessEditor.RebuildConfig(32684)] = 130;
      activeId[ProcessEditor.RebuildConfig(32753)] = 131;
      activeId[ProcessEditor.RebuildConfig(32718)] = 132;
      activeId[ProcessEditor.RebuildConfig(33704)] = 133;
      activeId[ProcessEditor.RebuildConfig(32738)] = 134;
      activeId[ProcessEditor.RebuildConfig(33289)] = 135;
      activeId[ProcessEditor.RebuildConfig(33880)] = 136;
      activeId[ProcessEditor.RebuildConfig(33397)] = 137;
      activeId[ProcessEditor.RebuildConfig(32818)] = 138;
      activeId[ProcessEditor.RebuildConfig(33573)] = 139;
      // Overwrites the entry written for code 13, since both lines pass 32098. The table counts
      // one entry fewer than the number of lines for this reason.
      activeId[ProcessEditor.RebuildConfig(32098)] = 140;
      activeId[ProcessEditor.RebuildConfig(33797)] = 141;
      activeId[ProcessEditor.RebuildConfig(33246)] = 142;
      activeId[ProcessEditor.RebuildConfig(33723)] = 143;
      activeId[ProcessEditor.RebuildConfig(33640)] = 144;
      activeId[ProcessEditor.RebuildConfig(33774)] = 145;
      activeId[ProcessEditor.RebuildConfig(33853)] = 146;
      activeId[ProcessEditor.RebuildConfig(33203)] = 147;
      activeId[ProcessEditor.RebuildConfig(33594)] = 148;
      activeId[ProcessEditor.RebuildConfig(32985)] = 149;
      activeId[ProcessEditor.RebuildConfig(32956)] = 150;
      activeId[ProcessEditor.RebuildConfig(33315)] = 151;
      activeId[ProcessEditor.RebuildConfig(33550)] = 152;
      activeId[ProcessEditor.RebuildConfig(33451)] = 153;
      activeId[ProcessEditor.RebuildConfig(33098)] = 154;
      activeId[ProcessEditor.RebuildConfig(33670)] = 155;
      activeId[ProcessEditor.RebuildConfig(33625)] = 156;
      activeId[ProcessEditor.RebuildConfig(33747)] = 157;
      activeId[ProcessEditor.RebuildConfig(33167)] = 158;
      activeId[ProcessEditor.RebuildConfig(33954)] = 159;
      activeId[ProcessEditor.RebuildConfig(33899)] = 160;
      activeId[ProcessEditor.RebuildConfig(33912)] = 161;
      activeId[ProcessEditor.RebuildConfig(33978)] = 162;
      activeId[ProcessEditor.RebuildConfig(33935)] = 163;
      activeId[ProcessEditor.RebuildConfig(33967)] = 164;
      activeId[ProcessEditor.RebuildConfig(33392)] = 165;
      activeId[ProcessEditor.RebuildConfig(33991)] = 166;
      activeId[ProcessEditor.RebuildConfig(34063)] = 167;
      activeId[ProcessEditor.RebuildConfig(34008)] = 168;
      activeId[ProcessEditor.RebuildConfig(34021)] = 169;
      activeId[ProcessEditor.RebuildConfig(34044)] = 170;
      activeId[ProcessEditor.RebuildConfig(34131)] = 171;
      activeId[ProcessEditor.RebuildConfig(34076)] = 172;
      activeId[ProcessEditor.RebuildConfig(34089)] = 173;
      activeId[ProcessEditor.RebuildConfig(34112)] = 174;
      activeId[ProcessEditor.RebuildConfig(33618)] = 175;
      activeId[ProcessEditor.RebuildConfig(34144)] = 176;
      activeId[ProcessEditor.RebuildConfig(34212)] = 177;
      activeId[ProcessEditor.RebuildConfig(34157)] = 178;
      activeId[ProcessEditor.RebuildConfig(34170)] = 179;
      activeId[ProcessEditor.RebuildConfig(34225)] = 180;
      activeId[ProcessEditor.RebuildConfig(34193)] = 181;
      activeId[ProcessEditor.RebuildConfig(33836)] = 182;
      activeId[ProcessEditor.RebuildConfig(33433)] = 183;
      activeId[ProcessEditor.RebuildConfig(34306)] = 184;
      activeId[ProcessEditor.RebuildConfig(34251)] = 185;
      activeId[ProcessEditor.RebuildConfig(34264)] = 186;
      activeId[ProcessEditor.RebuildConfig(34287)] = 187;
      activeId[ProcessEditor.RebuildConfig(34319)] = 188;
      activeId[ProcessEditor.RebuildConfig(33659)] = 189;
      activeId[ProcessEditor.RebuildConfig(33529)] = 190;
      activeId[ProcessEditor.RebuildConfig(34419)] = 191;
      activeId[ProcessEditor.RebuildConfig(34364)] = 192;
      activeId[ProcessEditor.RebuildConfig(34377)] = 193;
      activeId[ProcessEditor.RebuildConfig(34443)] = 194;
      activeId[ProcessEditor.RebuildConfig(34400)] = 195;
      activeId[ProcessEditor.RebuildConfig(34432)] = 196;
      activeId[ProcessEditor.RebuildConfig(33476)] = 197;
      activeId[ProcessEditor.RebuildConfig(34456)] = 198;
      activeId[ProcessEditor.RebuildConfig(34528)] = 199;
      activeId[ProcessEditor.RebuildConfig(34473)] = 200;
      activeId[ProcessEditor.RebuildConfig(34486)] = 201;
      activeId[ProcessEditor.RebuildConfig(34509)] = 202;
      activeId[ProcessEditor.RebuildConfig(34596)] = 203;
      activeId[ProcessEditor.RebuildConfig(34541)] = 204;
      activeId[ProcessEditor.RebuildConfig(34554)] = 205;
      activeId[ProcessEditor.RebuildConfig(34577)] = 206;
      activeId[ProcessEditor.RebuildConfig(33829)] = 207;
      activeId[ProcessEditor.RebuildConfig(34609)] = 208;
      activeId[ProcessEditor.RebuildConfig(34677)] = 209;
      activeId[ProcessEditor.RebuildConfig(34622)] = 210;
      activeId[ProcessEditor.RebuildConfig(34635)] = 211;
      activeId[ProcessEditor.RebuildConfig(34690)] = 212;
      activeId[ProcessEditor.RebuildConfig(34658)] = 213;
      activeId[ProcessEditor.RebuildConfig(33691)] = 214;
      activeId[ProcessEditor.RebuildConfig(33511)] = 215;
      activeId[ProcessEditor.RebuildConfig(34771)] = 216;
      activeId[ProcessEditor.RebuildConfig(34716)] = 217;
      activeId[ProcessEditor.RebuildConfig(34729)] = 218;
      activeId[ProcessEditor.RebuildConfig(34752)] = 219;
      activeId[ProcessEditor.RebuildConfig(34784)] = 220;
      activeId[ProcessEditor.RebuildConfig(33736)] = 221;
      // Code 222 is the highest value written. Lines written over by a later one leave gaps in the
      // codes, so code values cannot be used as a count of distinct names.
      activeId[ProcessEditor.RebuildConfig(34797)] = 222;
    }

    #endregion
  }
}
