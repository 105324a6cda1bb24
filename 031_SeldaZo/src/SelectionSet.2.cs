namespace SeldaZo
{
    using System.Collections.Generic;
internal partial class SelectionSet : MethodManager
{
    /// <summary>
    /// The constructor only sets buffer defaults. It does not build either lookup table; those are
    /// filled by the static methods SortVector and UncheckComponent.
    /// </summary>
    internal SelectionSet() : base()
    {
        // Default for sessionLength, set after the base constructor has run, so this value
        // replaces anything the base constructor assigned.
        this.sessionLength = 2048;
        // Default for AllocateAction, also set after base() and overriding any base value.
        AllocateAction = 256;
    }

    /// <summary>
    /// Builds the generatorHandle lookup from scratch, mapping each key string returned by
    /// Network.RemoveMethod to a code from 0 to 222. Each call allocates a new dictionary and
    /// replaces the reference, so earlier entries never carry over. A caller that still holds the
    /// old reference keeps seeing the old table.
    /// </summary>
    static void SortVector()
    {
        // A fresh Dictionary with the default comparer, so lookups are ordinal and case-sensitive.
        // Two strings that differ only in case become separate keys.
        generatorHandle = new Dictionary<string, int>();
        // The indexer setter adds or overwrites and never throws on a repeated key. When two lines
        // produce the same string, the later line wins. A null key from RemoveMethod would throw
        // ArgumentNullException here and stop the build partway, leaving a partly filled table.
        generatorHandle[Network.RemoveMethod(31891)] = 0;
        generatorHandle[Network.RemoveMethod(31902)] = 1;
        generatorHandle[Network.RemoveMethod(31915)] = 2;
        generatorHandle[Network.RemoveMethod(31932)] = 3;
        generatorHandle[Network.RemoveMethod(31953)] = 4;
        generatorHandle[Network.RemoveMethod(31966)] = 5;
        generatorHandle[Network.RemoveMethod(31981)] = 6;
        generatorHandle[Network.RemoveMethod(32770)] = 7;
        generatorHandle[Network.RemoveMethod(32021)] = 8;
        generatorHandle[Network.RemoveMethod(32040)] = 9;
        generatorHandle[Network.RemoveMethod(32061)] = 10;
        generatorHandle[Network.RemoveMethod(32078)] = 11;
        // Argument 32098 also appears on the line that assigns 140. Because that line runs later,
        // this key ends up mapped to 140, and code 13 is left with no key unless RemoveMethod
        // returns a different string for the same argument.
        generatorHandle[Network.RemoveMethod(32087)] = 12;
        generatorHandle[Network.RemoveMethod(32098)] = 13;
        generatorHandle[Network.RemoveMethod(32111)] = 14;
        generatorHandle[Network.RemoveMethod(32124)] = 15;
        generatorHandle[Network.RemoveMethod(32135)] = 16;
        generatorHandle[Network.RemoveMethod(32144)] = 17;
        generatorHandle[Network.RemoveMethod(32151)] = 18;
        generatorHandle[Network.RemoveMethod(32158)] = 19;
        generatorHandle[Network.RemoveMethod(32169)] = 20;
        generatorHandle[Network.RemoveMethod(32178)] = 21;
        generatorHandle[Network.RemoveMethod(32187)] = 22;
        generatorHandle[Network.RemoveMethod(32194)] = 23;
        generatorHandle[Network.RemoveMethod(32205)] = 24;
        generatorHandle[Network.RemoveMethod(32216)] = 25;
        generatorHandle[Network.RemoveMethod(32225)] = 26;
        generatorHandle[Network.RemoveMethod(32236)] = 27;
        generatorHandle[Network.RemoveMethod(32255)] = 28;
        generatorHandle[Network.RemoveMethod(32264)] = 29;
        generatorHandle[Network.RemoveMethod(32275)] = 30;
        generatorHandle[Network.RemoveMethod(32290)] = 31;
        generatorHandle[Network.RemoveMethod(32307)] = 32;
        generatorHandle[Network.RemoveMethod(32312)] = 33;
        generatorHandle[Network.RemoveMethod(32315)] = 34;
        generatorHandle[Network.RemoveMethod(32318)] = 35;
        generatorHandle[Network.RemoveMethod(32321)] = 36;
        generatorHandle[Network.RemoveMethod(32324)] = 37;
        generatorHandle[Network.RemoveMethod(32327)] = 38;
        generatorHandle[Network.RemoveMethod(32330)] = 39;
        // Arguments 166 here and 163 for code 54 sit far below the range of the other arguments.
        // The mapping only depends on the string RemoveMethod returns, not on how close the
        // arguments are.
        generatorHandle[Network.RemoveMethod(166)] = 40;
        generatorHandle[Network.RemoveMethod(32333)] = 41;
        generatorHandle[Network.RemoveMethod(32336)] = 42;
        generatorHandle[Network.RemoveMethod(32339)] = 43;
        generatorHandle[Network.RemoveMethod(32342)] = 44;
        generatorHandle[Network.RemoveMethod(32345)] = 45;
        generatorHandle[Network.RemoveMethod(32348)] = 46;
        generatorHandle[Network.RemoveMethod(32351)] = 47;
        generatorHandle[Network.RemoveMethod(32354)] = 48;
        generatorHandle[Network.RemoveMethod(32357)] = 49;
        generatorHandle[Network.RemoveMethod(32360)] = 50;
        generatorHandle[Network.RemoveMethod(32363)] = 51;
        generatorHandle[Network.RemoveMethod(32366)] = 52;
        generatorHandle[Network.RemoveMethod(32369)] = 53;
        generatorHandle[Network.RemoveMethod(163)] = 54;
        generatorHandle[Network.RemoveMethod(32372)] = 55;
        generatorHandle[Network.RemoveMethod(32375)] = 56;
        generatorHandle[Network.RemoveMethod(32378)] = 57;
        generatorHandle[Network.RemoveMethod(32381)] = 58;
        generatorHandle[Network.RemoveMethod(32384)] = 59;
        generatorHandle[Network.RemoveMethod(32407)] = 60;
        generatorHandle[Network.RemoveMethod(32426)] = 61;
        generatorHandle[Network.RemoveMethod(32451)] = 62;
        generatorHandle[Network.RemoveMethod(32474)] = 63;
        generatorHandle[Network.RemoveMethod(33192)] = 64;
        generatorHandle[Network.RemoveMethod(32514)] = 65;
        generatorHandle[Network.RemoveMethod(32517)] = 66;
        generatorHandle[Network.RemoveMethod(32520)] = 67;
        generatorHandle[Network.RemoveMethod(30634)] = 68;
        generatorHandle[Network.RemoveMethod(32523)] = 69;
        generatorHandle[Network.RemoveMethod(32526)] = 70;
        generatorHandle[Network.RemoveMethod(31032)] = 71;
        generatorHandle[Network.RemoveMethod(32529)] = 72;
        generatorHandle[Network.RemoveMethod(32532)] = 73;
        generatorHandle[Network.RemoveMethod(32535)] = 74;
        generatorHandle[Network.RemoveMethod(32538)] = 75;
        generatorHandle[Network.RemoveMethod(32541)] = 76;
        generatorHandle[Network.RemoveMethod(32544)] = 77;
        generatorHandle[Network.RemoveMethod(32547)] = 78;
        generatorHandle[Network.RemoveMethod(32550)] = 79;
        generatorHandle[Network.RemoveMethod(32553)] = 80;
        generatorHandle[Network.RemoveMethod(32556)] = 81;
        generatorHandle[Network.RemoveMethod(32559)] = 82;
        generatorHandle[Network.RemoveMethod(32562)] = 83;
        generatorHandle[Network.RemoveMethod(32565)] = 84;
        generatorHandle[Network.RemoveMethod(32568)] = 85;
        generatorHandle[Network.RemoveMethod(32571)] = 86;
        generatorHandle[Network.RemoveMethod(32574)] = 87;
        generatorHandle[Network.RemoveMethod(32577)] = 88;
        generatorHandle[Network.RemoveMethod(32580)] = 89;
        generatorHandle[Network.RemoveMethod(32583)] = 90;
        generatorHandle[Network.RemoveMethod(32586)] = 91;
        generatorHandle[Network.RemoveMethod(32605)] = 92;
        generatorHandle[Network.RemoveMethod(32612)] = 93;
        generatorHandle[Network.RemoveMethod(32633)] = 94;
        // Argument 33004 is passed for codes 95, 97, 109, 111, 112, 117 and 125. Each of those
        // assignments overwrites the previous one, so after the method finishes that key maps to
        // 125. Codes 95, 97, 109, 111, 112 and 117 then cannot be found from this argument's key.
        generatorHandle[Network.RemoveMethod(33004)] = 95;
        generatorHandle[Network.RemoveMethod(38978)] = 96;
        // Repeats the 33004 key set two lines above, so the value 95 is replaced by 97 here. Later
        // repeats replace it again.
        generatorHandle[Network.RemoveMethod(33004)] = 97;
        generatorHandle[Network.RemoveMethod(33017)] = 98;
        generatorHandle[Network.RemoveMethod(32725)] = 99;
        generatorHandle[Network.RemoveMethod(33046)] = 100;
        generatorHandle[Network.RemoveMethod(33127)] = 101;
        generatorHandle[Network.RemoveMethod(32924)] = 102;
        generatorHandle[Network.RemoveMethod(32937)] = 103;
        generatorHandle[Network.RemoveMethod(33214)] = 104;
        generatorHandle[Network.RemoveMethod(33144)] = 105;
        generatorHandle[Network.RemoveMethod(34238)] = 106;
        generatorHandle[Network.RemoveMethod(32845)] = 107;
        generatorHandle[Network.RemoveMethod(33446)] = 108;
        // Another repeat of the 33004 key. It still holds an intermediate value, not the final
        // one.
        generatorHandle[Network.RemoveMethod(33004)] = 109;
        generatorHandle[Network.RemoveMethod(34351)] = 110;
        generatorHandle[Network.RemoveMethod(33004)] = 111;
        generatorHandle[Network.RemoveMethod(33004)] = 112;
        generatorHandle[Network.RemoveMethod(32495)] = 113;
        generatorHandle[Network.RemoveMethod(32000)] = 114;
        generatorHandle[Network.RemoveMethod(32793)] = 115;
        generatorHandle[Network.RemoveMethod(33071)] = 116;
        generatorHandle[Network.RemoveMethod(33004)] = 117;
        generatorHandle[Network.RemoveMethod(32911)] = 118;
        generatorHandle[Network.RemoveMethod(33379)] = 119;
        generatorHandle[Network.RemoveMethod(33235)] = 120;
        generatorHandle[Network.RemoveMethod(33599)] = 121;
        generatorHandle[Network.RemoveMethod(34703)] = 122;
        generatorHandle[Network.RemoveMethod(32872)] = 123;
        generatorHandle[Network.RemoveMethod(33524)] = 124;
        // Last assignment for the 33004 key, so 125 is the value a lookup returns.
        generatorHandle[Network.RemoveMethod(33004)] = 125;
        generatorHandle[Network.RemoveMethod(34816)] = 126;
        generatorHandle[Network.RemoveMethod(34332)] = 127;
        generatorHandle[Network.RemoveMethod(32654)] = 128;
        generatorHandle[Network.RemoveMethod(32675)] = 129;
        generatorHandle[Network.RemoveMethod(32684)] = 130;
        generatorHandle[Network.RemoveMethod(32753)] = 131;
        generatorHandle[Network.RemoveMethod(32718)] = 132;
        generatorHandle[Network.RemoveMethod(33704)] = 133;
        generatorHandle[Network.RemoveMethod(32738)] = 134;
        generatorHandle[Network.RemoveMethod(33289)] = 135;
        generatorHandle[Network.RemoveMethod(33880)] = 136;
        generatorHandle[Network.RemoveMethod(33397)] = 137;
        generatorHandle[Network.RemoveMethod(32818)] = 138;
        generatorHandle[Network.RemoveMethod(33573)] = 139;
        // Repeats argument 32098, first used for code 13. This later write leaves the key mapped
        // to 140.
        generatorHandle[Network.RemoveMethod(32098)] = 140;
        generatorHandle[Network.RemoveMethod(33797)] = 141;
        generatorHandle[Network.RemoveMethod(33246)] = 142;
        generatorHandle[Network.RemoveMethod(33723)] = 143;
        generatorHandle[Network.RemoveMethod(33640)] = 144;
        generatorHandle[Network.RemoveMethod(33774)] = 145;
        generatorHandle[Network.RemoveMethod(33853)] = 146;
        generatorHandle[Network.RemoveMethod(33203)] = 147;
        generatorHandle[Network.RemoveMethod(33594)] = 148;
        generatorHandle[Network.RemoveMethod(32985)] = 149;
        generatorHandle[Network.RemoveMethod(32956)] = 150;
        generatorHandle[Network.RemoveMethod(33315)] = 151;
        generatorHandle[Network.RemoveMethod(33550)] = 152;
        generatorHandle[Network.RemoveMethod(33451)] = 153;
        generatorHandle[Network.RemoveMethod(33098)] = 154;
        generatorHandle[Network.RemoveMethod(33670)] = 155;
        generatorHandle[Network.RemoveMethod(33625)] = 156;
        generatorHandle[Network.RemoveMethod(33747)] = 157;
        generatorHandle[Network.RemoveMethod(33167)] = 158;
        generatorHandle[Network.RemoveMethod(33954)] = 159;
        generatorHandle[Network.RemoveMethod(33899)] = 160;
        generatorHandle[Network.RemoveMethod(33912)] = 161;
        generatorHandle[Network.RemoveMethod(33978)] = 162;
        generatorHandle[Network.RemoveMethod(33935)] = 163;
        generatorHandle[Network.RemoveMethod(33967)] = 164;
        generatorHandle[Network.RemoveMethod(33392)] = 165;
        generatorHandle[Network.RemoveMethod(33991)] = 166;
        generatorHandle[Network.RemoveMethod(34063)] = 167;
        generatorHandle[Network.RemoveMethod(34008)] = 168;
        generatorHandle[Network.RemoveMethod(34021)] = 169;
        generatorHandle[Network.RemoveMethod(34044)] = 170;
        generatorHandle[Network.RemoveMethod(34131)] = 171;
        generatorHandle[Network.RemoveMethod(34076)] = 172;
        generatorHandle[Network.RemoveMethod(34089)] = 173;
        generatorHandle[Network.RemoveMethod(34112)] = 174;
        generatorHandle[Network.RemoveMethod(33618)] = 175;
        generatorHandle[Network.RemoveMethod(34144)] = 176;
        generatorHandle[Network.RemoveMethod(34212)] = 177;
        generatorHandle[Network.RemoveMethod(34157)] = 178;
        generatorHandle[Network.RemoveMethod(34170)] = 179;
        generatorHandle[Network.RemoveMethod(34225)] = 180;
        generatorHandle[Network.RemoveMethod(34193)] = 181;
        generatorHandle[Network.RemoveMethod(33836)] = 182;
        generatorHandle[Network.RemoveMethod(33433)] = 183;
        generatorHandle[Network.RemoveMethod(34306)] = 184;
        generatorHandle[Network.RemoveMethod(34251)] = 185;
        generatorHandle[Network.RemoveMethod(34264)] = 186;
        generatorHandle[Network.RemoveMethod(34287)] = 187;
        generatorHandle[Network.RemoveMethod(34319)] = 188;
        generatorHandle[Network.RemoveMethod(33659)] = 189;
        generatorHandle[Network.RemoveMethod(33529)] = 190;
        generatorHandle[Network.RemoveMethod(34419)] = 191;
        generatorHandle[Network.RemoveMethod(34364)] = 192;
        generatorHandle[Network.RemoveMethod(34377)] = 193;
        generatorHandle[Network.RemoveMethod(34443)] = 194;
        generatorHandle[Network.RemoveMethod(34400)] = 195;
        generatorHandle[Network.RemoveMethod(34432)] = 196;
        generatorHandle[Network.RemoveMethod(33476)] = 197;
        generatorHandle[Network.RemoveMethod(34456)] = 198;
        generatorHandle[Network.RemoveMethod(34528)] = 199;
        generatorHandle[Network.RemoveMethod(34473)] = 200;
        generatorHandle[Network.RemoveMethod(34486)] = 201;
        generatorHandle[Network.RemoveMethod(34509)] = 202;
        generatorHandle[Network.RemoveMethod(34596)] = 203;
        generatorHandle[Network.RemoveMethod(34541)] = 204;
        generatorHandle[Network.RemoveMethod(34554)] = 205;
        generatorHandle[Network.RemoveMethod(34577)] = 206;
        generatorHandle[Network.RemoveMethod(33829)] = 207;
        generatorHandle[Network.RemoveMethod(34609)] = 208;
        generatorHandle[Network.RemoveMethod(34677)] = 209;
        generatorHandle[Network.RemoveMethod(34622)] = 210;
        generatorHandle[Network.RemoveMethod(34635)] = 211;
        generatorHandle[Network.RemoveMethod(34690)] = 212;
        generatorHandle[Network.RemoveMethod(34658)] = 213;
        generatorHandle[Network.RemoveMethod(33691)] = 214;
        generatorHandle[Network.RemoveMethod(33511)] = 215;
        generatorHandle[Network.RemoveMethod(34771)] = 216;
        generatorHandle[Network.RemoveMethod(34716)] = 217;
        generatorHandle[Network.RemoveMethod(34729)] = 218;
        generatorHandle[Network.RemoveMethod(34752)] = 219;
        generatorHandle[Network.RemoveMethod(34784)] = 220;
        generatorHandle[Network.RemoveMethod(33736)] = 221;
        // The highest code is 222, so a lookup on a key this method adds never returns a value
        // above 222 or below 0. The table holds fewer than 223 entries because repeated keys
        // collapse into one.
        generatorHandle[Network.RemoveMethod(34797)] = 222;
    }

    /// <summary>
    /// Builds childQuery with the same argument sequence and the same codes as generatorHandle,
    /// line for line. The two tables therefore end with identical contents, including the same
    /// overwrites for repeated keys. Changing an entry in one method without the other makes the
    /// tables disagree.
    /// </summary>
    static void UncheckComponent()
    {
        // A new instance, separate from generatorHandle. Changing one table at run time does not
        // affect the other.
        childQuery = new Dictionary<string, int>();
        // Same rule as the other table: the indexer overwrites on duplicates, and a null key would
        // throw midway through the build.
        childQuery[Network.RemoveMethod(31891)] = 0;
        childQuery[Network.RemoveMethod(31902)] = 1;
        childQuery[Network.RemoveMethod(31915)] = 2;
        childQuery[Network.RemoveMethod(31932)] = 3;
        childQuery[Network.RemoveMethod(31953)] = 4;
        childQuery[Network.RemoveMethod(31966)] = 5;
        childQuery[Network.RemoveMethod(31981)] = 6;
        childQuery[Network.RemoveMethod(32770)] = 7;
        childQuery[Network.RemoveMethod(32021)] = 8;
        childQuery[Network.RemoveMethod(32040)] = 9;
        childQuery[Network.RemoveMethod(32061)] = 10;
        childQuery[Network.RemoveMethod(32078)] = 11;
        childQuery[Network.RemoveMethod(32087)] = 12;
        childQuery[Network.RemoveMethod(32098)] = 13;
        childQuery[Network.RemoveMethod(32111)] = 14;
        childQuery[Network.RemoveMethod(32124)] = 15;
        childQuery[Network.RemoveMethod(32135)] = 16;
        childQuery[Network.RemoveMethod(32144)] = 17;
        childQuery[Network.RemoveMethod(32151)] = 18;
        childQuery[Network.RemoveMethod(32158)] = 19;
        childQuery[Network.RemoveMethod(32169)] = 20;
        childQuery[Network.RemoveMethod(32178)] = 21;
        childQuery[Network.RemoveMethod(32187)] = 22;
        childQuery[Network.RemoveMethod(32194)] = 23;
        childQuery[Network.RemoveMethod(32205)] = 24;
        childQuery[Network.RemoveMethod(32216)] = 25;
        childQuery[Network.RemoveMethod(32225)] = 26;
        childQuery[Network.RemoveMethod(32236)] = 27;
        childQuery[Network.RemoveMethod(32255)] = 28;
        childQuery[Network.RemoveMethod(32264)] = 29;
        childQuery[Network.RemoveMethod(32275)] = 30;
        childQuery[Network.RemoveMethod(32290)] = 31;
        childQuery[Network.RemoveMethod(32307)] = 32;
        childQuery[Network.RemoveMethod(32312)] = 33;
        childQuery[Network.RemoveMethod(32315)] = 34;
        childQuery[Network.RemoveMethod(32318)] = 35;
        childQuery[Network.RemoveMethod(32321)] = 36;
        childQuery[Network.RemoveMethod(32324)] = 37;
        childQuery[Network.RemoveMethod(32327)] = 38;
        childQuery[Network.RemoveMethod(32330)] = 39;
        // Low argument 166, matching the generatorHandle entry for code 40. Keep the two methods
        // aligned if this changes.
        childQuery[Network.RemoveMethod(166)] = 40;
        childQuery[Network.RemoveMethod(32333)] = 41;
        childQuery[Network.RemoveMethod(32336)] = 42;
        childQuery[Network.RemoveMethod(32339)] = 43;
        childQuery[Network.RemoveMethod(32342)] = 44;
        childQuery[Network.RemoveMethod(32345)] = 45;
        childQuery[Network.RemoveMethod(32348)] = 46;
        childQuery[Network.RemoveMethod(32351)] = 47;
        childQuery[Network.RemoveMethod(32354)] = 48;
        childQuery[Network.RemoveMethod(32357)] = 49;
        childQuery[Network.RemoveMethod(32360)] = 50;
        childQuery[Network.RemoveMethod(32363)] = 51;
        childQuery[Network.RemoveMethod(32366)] = 52;
        childQuery[Network.RemoveMethod(32369)] = 53;
        childQuery[Network.RemoveMethod(163)] = 54;
        childQuery[Network.RemoveMethod(32372)] = 55;
        childQuery[Network.RemoveMethod(32375)] = 56;
        childQuery[Network.RemoveMethod(32378)] = 57;
        childQuery[Network.RemoveMethod(32381)] = 58;
        childQuery[Network.RemoveMethod(32384)] = 59;
        childQuery[Network.RemoveMethod(32407)] = 60;
        childQuery[Network.RemoveMethod(32426)] = 61;
        childQuery[Network.RemoveMethod(32451)] = 62;
        childQuery[Network.RemoveMethod(32474)] = 63;
        childQuery[Network.RemoveMethod(33192)] = 64;
        childQuery[Network.RemoveMethod(32514)] = 65;
        childQuery[Network.RemoveMethod(32517)] = 66;
        childQuery[Network.RemoveMethod(32520)] = 67;
        childQuery[Network.RemoveMethod(30634)] = 68;
        childQuery[Network.RemoveMethod(32523)] = 69;
        childQuery[Network.RemoveMethod(32526)] = 70;
        childQuery[Network.RemoveMethod(31032)] = 71;
        childQuery[Network.RemoveMethod(32529)] = 72;
        childQuery[Network.RemoveMethod(32532)] = 73;
        childQuery[Network.RemoveMethod(32535)] = 74;
        childQuery[Network.RemoveMethod(32538)] = 75;
        childQuery[Network.RemoveMethod(32541)] = 76;
        childQuery[Network.RemoveMethod(32544)] = 77;
        childQuery[Network.RemoveMethod(32547)] = 78;
        childQuery[Network.RemoveMethod(32550)] = 79;
        childQuery[Network.RemoveMethod(32553)] = 80;
        childQuery[Network.RemoveMethod(32556)] = 81;
        childQuery[Network.RemoveMethod(32559)] = 82;
        childQuery[Network.RemoveMethod(32562)] = 83;
        childQuery[Network.RemoveMethod(32565)] = 84;
        childQuery[Network.RemoveMethod(32568)] = 85;
        childQuery[Network.RemoveMethod(32571)] = 86;
        childQuery[Network.RemoveMethod(32574)] = 87;
        childQuery[Network.RemoveMethod(32577)] = 88;
        childQuery[Network.RemoveMethod(32580)] = 89;
        childQuery[Network.RemoveMethod(32583)] = 90;
        childQuery[Network.RemoveMethod(32586)] = 91;
        childQuery[Network.RemoveMethod(32605)] = 92;
        childQuery[Network.RemoveMethod(32612)] = 93;
        childQuery[Network.RemoveMethod(32633)] = 94;
        // First of the 33004 repeats in this table. As in generatorHandle, the key settles on 125
        // after line 372.
        childQuery[Network.RemoveMethod(33004)] = 95;
        childQuery[Network.RemoveMethod(38978)] = 96;
        childQuery[Network.RemoveMethod(33004)] = 97;
        childQuery[Network.RemoveMethod(33017)] = 98;
        childQuery[Network.RemoveMethod(32725)] = 99;
        childQuery[Network.RemoveMethod(33046)] = 100;
        childQuery[Network.RemoveMethod(33127)] = 101;
        childQuery[Network.RemoveMethod(32924)] = 102;
        childQuery[Network.RemoveMethod(32937)] = 103;
        childQuery[Network.RemoveMethod(33214)] = 104;
        childQuery[Network.RemoveMethod(33144)] = 105;
        childQuery[Network.RemoveMethod(34238)] = 106;
        childQuery[Network.RemoveMethod(32845)] = 107;
        childQuery[Network.RemoveMethod(33446)] = 108;
        childQuery[Network.RemoveMethod(33004)] = 109;
        childQuery[Network.RemoveMethod(34351)] = 110;
        childQuery[Network.RemoveMethod(33004)] = 111;
        childQuery[Network.RemoveMethod(33004)] = 112;
        childQuery[Network.RemoveMethod(32495)] = 113;
        childQuery[Network.RemoveMethod(32000)] = 114;
        childQuery[Network.RemoveMethod(32793)] = 115;
        childQuery[Network.RemoveMethod(33071)] = 116;
        childQuery[Network.RemoveMethod(33004)] = 117;
        childQuery[Network.RemoveMethod(32911)] = 118;
        childQuery[Network.RemoveMethod(33379)] = 119;
        childQuery[Network.RemoveMethod(33235)] = 120;
        childQuery[Network.RemoveMethod(33599)] = 121;
        childQuery[Network.RemoveMethod(34703)] = 122;
        childQuery[Network.RemoveMethod(32872)] = 123;
        childQuery[Network.RemoveMethod(33524)] = 124;
        childQuery[Network.RemoveMethod(33004)] = 125;
        childQuery[Network.RemoveMethod(34816)] = 126;
        childQuery[Network.RemoveMethod(34332)] = 127;
        childQuery[Network.RemoveMethod(32654)] = 128;
        childQuery[Network.RemoveMethod(32675)] = 129;
        childQuery[Network.RemoveMethod(32684)] = 130;
        childQuery[Network.RemoveMethod(32753)] = 131;
        childQuery[Network.RemoveMethod(32718)] = 132;
        childQuery[Network.RemoveMethod(33704)] = 133;
        childQuery[Network.RemoveMethod(32738)] = 134;
        childQuery[Network.RemoveMethod(33289)] = 135;
        childQuery[Network.RemoveMethod(33880)] = 136;
        childQuery[Network.RemoveMethod(33397)] = 137;
        childQuery[Network.RemoveMethod(32818)] = 138;
        childQuery[Network.RemoveMethod(33573)] = 139;
        // Repeat of 32098, so the key maps to 140 here too, not 13.
        childQuery[Network.RemoveMethod(32098)] = 140;
        childQuery[Network.RemoveMethod(33797)] = 141;
        childQuery[Network.RemoveMethod(33246)] = 142;
        childQuery[Network.RemoveMethod(33723)] = 143;
        childQuery[Network.RemoveMethod(33640)] = 144;
        childQuery[Network.RemoveMethod(33774)] = 145;
        childQuery[Network.RemoveMethod(33853)] = 146;
        childQuery[Network.RemoveMethod(33203)] = 147;
        childQuery[Network.RemoveMethod(33594)] = 148;
        childQuery[Network.RemoveMethod(32985)] = 149;
        childQuery[Network.RemoveMethod(32956)] = 150;
        childQuery[Network.RemoveMethod(33315)] = 151;
        childQuery[Network.RemoveMethod(33550)] = 152;
        childQuery[Network.RemoveMethod(33451)] = 153;
        childQuery[Network.RemoveMethod(33098)] = 154;
        childQuery[Network.RemoveMethod(33670)] = 155;
        childQuery[Network.RemoveMethod(33625)] = 156;
        childQuery[Network.RemoveMethod(33747)] = 157;
        childQuery[Network.RemoveMethod(33167)] = 158;
        childQuery[Network.RemoveMethod(33954)] = 159;
        childQuery[Network.RemoveMethod(33899)] = 160;
        childQuery[Network.RemoveMethod(33912)] = 161;
        childQuery[Network.RemoveMethod(33978)] = 162;
        childQuery[Network.RemoveMethod(33935)] = 163;
        childQuery[Network.RemoveMethod(33967)] = 164;
        childQuery[Network.RemoveMethod(33392)] = 165;
        childQuery[Network.RemoveMethod(33991)] = 166;
        childQuery[Network.RemoveMethod(34063)] = 167;
        childQuery[Network.RemoveMethod(34008)] = 168;
        childQuery[Network.RemoveMethod(34021)] = 169;
        childQuery[Network.RemoveMethod(34044)] = 170;
        childQuery[Network.RemoveMethod(34131)] = 171;
        childQuery[Network.RemoveMethod(34076)] = 172;
        childQuery[Network.RemoveMethod(34089)] = 173;
        childQuery[Network.RemoveMethod(34112)] = 174;
        childQuery[Network.RemoveMethod(33618)] = 175;
        childQuery[Network.RemoveMethod(34144)] = 176;
        childQuery[Network.RemoveMethod(34212)] = 177;
        childQuery[Network.RemoveMethod(34157)] = 178;
        childQuery[Network.RemoveMethod(34170)] = 179;
        childQuery[Network.RemoveMethod(34225)] = 180;
        childQuery[Network.RemoveMethod(34193)] = 181;
        childQuery[Network.RemoveMethod(33836)] = 182;
        childQuery[Network.RemoveMethod(33433)] = 183;
        childQuery[Network.RemoveMethod(34306)] = 184;
        childQuery[Network.RemoveMethod(34251)] = 185;
        childQuery[Network.RemoveMethod(34264)] = 186;
        childQuery[Network.RemoveMethod(34287)] = 187;
        childQuery[Network.RemoveMethod(34319)] = 188;
        childQuery[Network.RemoveMethod(33659)] = 189;
        childQuery[Network.RemoveMethod(33529)] = 190;
        childQuery[Network.RemoveMethod(34419)] = 191;
        childQuery[Network.RemoveMethod(34364)] = 192;
        childQuery[Network.RemoveMethod(34377)] = 193;
        childQuery[Network.RemoveMethod(34443)] = 194;
        childQuery[Network.RemoveMethod(34400)] = 195;
        childQuery[Network.RemoveMethod(34432)] = 196;
        childQuery[Network.RemoveMethod(33476)] = 197;
        childQuery[Network.RemoveMethod(34456)] = 198;
        childQuery[Network.RemoveMethod(34528)] = 199;
        childQuery[Network.RemoveMethod(34473)] = 200;
        childQuery[Network.RemoveMethod(34486)] = 201;
        childQuery[Network.RemoveMethod(34509)] = 202;
        childQuery[Network.RemoveMethod(34596)] = 203;
        childQuery[Network.RemoveMethod(34541)] = 204;
        childQuery[Network.RemoveMethod(34554)] = 205;
        childQuery[Network.RemoveMethod(34577)] = 206;
        childQuery[Network.RemoveMethod(33829)] = 207;
        childQuery[Network.RemoveMethod(34609)] = 208;
        childQuery[Network.RemoveMethod(34677)] = 209;
        childQuery[Network.RemoveMethod(34622)] = 210;
        childQuery[Network.RemoveMethod(34635)] = 211;
        childQuery[Network.RemoveMethod(34690)] = 212;
        childQuery[Network.RemoveMethod(34658)] = 213;
        childQuery[Network.RemoveMethod(33691)] = 214;
        childQuery[Network.RemoveMethod(33511)] = 215;
        childQuery[Network.RemoveMethod(34771)] = 216;
        childQuery[Network.RemoveMethod(34716)] = 217;
        childQuery[Network.RemoveMethod(34729)] = 218;
        childQuery[Network.RemoveMethod(34752)] = 219;
        childQuery[Network.RemoveMethod(34784)] = 220;
        childQuery[Network.RemoveMethod(33736)] = 221;
        childQuery[Network.RemoveMethod(34797)] = 222;
    }
}
}
